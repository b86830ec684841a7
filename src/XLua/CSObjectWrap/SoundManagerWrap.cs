/*
 * Exposes SoundManager to Lua through xLua: __Register installs one static callback per public
 * method and per property accessor, plus a constructor, and each callback reads its arguments from
 * the Lua stack, forwards them to the SoundManager found in slot 1 and returns how many results it
 * left on the stack. C# overloads share a single Lua name, so their callback picks an overload by
 * argument count and Lua types, trying the candidates in a fixed order. Every callback turns a
 * thrown C# exception into a Lua error through luaL_error, so failures surface in the calling
 * script.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;

    public class SoundManagerWrap
    {
        /// <summary>
        /// Registers against the translator belonging to L, the same one each callback later uses
        /// to turn the userdata in slot 1 back into a SoundManager.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(SoundManager);
            // The 15, 3 and 2 equal the method, getter and setter registrations that follow, so
            // adding or removing a registration means changing the matching count here too.
            Utils.BeginObjectRegister(type, L, translator, 0, 15, 3, 2, -1);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PreLoadSound", _m_PreLoadSound);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnloadSound", _m_UnloadSound);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBgmClip", _m_SetBgmClip);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PlayBgm", _m_PlayBgm);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PauseBgm", _m_PauseBgm);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnPauseBgm", _m_UnPauseBgm);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "StopBgm", _m_StopBgm);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBgmVolume", _m_SetBgmVolume);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetSoundVolume", _m_SetSoundVolume);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PlaySound", _m_PlaySound);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PauseSound", _m_PauseSound);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "StopSound", _m_StopSound);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "StartClipPlay", _m_StartClipPlay);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAduioClip", _m_GetAduioClip);

            // Only MuteBgm and MuteSound get setters below; SoundSource is read-only from Lua
            // because its C# setter is private.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MuteBgm", _g_get_MuteBgm);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MuteSound", _g_get_MuteSound);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SoundSource", _g_get_SoundSource);

            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MuteBgm", _s_set_MuteBgm);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MuteSound", _s_set_MuteSound);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The class part carries only the constructor; no static members are registered.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Accepts only a stack of exactly one value; any other count skips the branch and ends in
        /// the invalid-arguments error, so Lua cannot pass constructor arguments.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    SoundManager created = new SoundManager();
                    translator.Push(L, created);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Any exception thrown inside the try is reported to Lua as an error whose message
                // carries the exception text.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SoundManager constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PreLoadSound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Instance callbacks expect the SoundManager as the first stack value, which is
                // where a Lua colon call such as mgr:PreLoadSound() places it; another object type
                // there makes the cast throw, and the catch turns that into a Lua error.
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                self.PreLoadSound();
                // Returns 0 because PreLoadSound only starts a coroutine and hands Lua nothing
                // back.
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_UnloadSound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // UnloadSound destroys every clip in the cache and empties it, so later requests
                // load clips again.
                self.UnloadSound();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Init(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // Init adds the background-music AudioSource and records the main camera position
                // that PlaySound uses, so it has to run before SetBgmClip, PlayBgm or SetBgmVolume
                // touch that source.
                self.Init();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetBgmClip(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                int argCount = LuaAPI.lua_gettop(L);

                // String branches are tested before AudioClip branches, so a nil second argument
                // always takes the path overload. For mgr:SetBgmClip("bgm", false) the stack holds
                // self, "bgm" and false, three values, so this branch runs.
                if (argCount == 3
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN)
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    bool loop = LuaAPI.lua_toboolean(L, 3);
                    self.SetBgmClip(path, loop);
                    return 0;
                }
                // Two values mean the loop flag was left out; passing true reproduces the C#
                // default of the path overload.
                if (argCount == 2
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    self.SetBgmClip(path, true);
                    return 0;
                }
                // Reached only when slot 2 is neither nil nor a string, so it handles an AudioClip
                // object with an explicit loop flag.
                if (argCount == 3
                    && translator.Assignable<UnityEngine.AudioClip>(L, 2)
                    && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN)
                {
                    UnityEngine.AudioClip clip = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                    bool loop = LuaAPI.lua_toboolean(L, 3);
                    self.SetBgmClip(clip, loop);
                    return 0;
                }
                if (argCount == 2 && translator.Assignable<UnityEngine.AudioClip>(L, 2))
                {
                    UnityEngine.AudioClip clip = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                    self.SetBgmClip(clip, true);
                    return 0;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when no branch matched, for example a number as the second argument or a
            // non-boolean third one.
            return LuaAPI.luaL_error(L, "invalid arguments to SoundManager.SetBgmClip!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PlayBgm(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                int argCount = LuaAPI.lua_gettop(L);

                // enableMix must be a real Lua boolean; mgr:PlayBgm(1) matches neither branch and
                // raises the invalid-arguments error.
                if (argCount == 2 && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TBOOLEAN)
                {
                    bool enableMix = LuaAPI.lua_toboolean(L, 2);
                    self.PlayBgm(enableMix);
                    return 0;
                }
                // Only self on the stack: forwards true, the C# default.
                if (argCount == 1)
                {
                    self.PlayBgm(true);
                    return 0;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SoundManager.PlayBgm!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PauseBgm(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // PauseBgm stores the playback time so that UnPauseBgm and PlayBgm resume from it;
                // StopBgm resets that stored time to zero.
                self.PauseBgm();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_UnPauseBgm(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                self.UnPauseBgm();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_StopBgm(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                self.StopBgm();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetBgmVolume(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // No type check is made; lua_tonumber yields a double that is narrowed to float,
                // so 0.5 from Lua becomes 0.5f, and a value Lua cannot convert to a number reads
                // as 0.
                float volume = (float)LuaAPI.lua_tonumber(L, 2);
                self.SetBgmVolume(volume);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetSoundVolume(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // Same conversion as SetBgmVolume; the value only updates the stored effect
                // volume, which PlaySound applies to the next source it starts.
                float volume = (float)LuaAPI.lua_tonumber(L, 2);
                self.SetSoundVolume(volume);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PlaySound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                int argCount = LuaAPI.lua_gettop(L);

                // Five overloads share the PlaySound name; the AudioClip forms are tested first,
                // then the path forms by descending argument count, and isOneShot must be a Lua
                // boolean in every form that takes it.
                if (argCount == 3
                    && translator.Assignable<UnityEngine.AudioClip>(L, 2)
                    && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN)
                {
                    UnityEngine.AudioClip clip = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                    bool isOneShot = LuaAPI.lua_toboolean(L, 3);
                    self.PlaySound(clip, isOneShot);
                    return 0;
                }
                if (argCount == 2 && translator.Assignable<UnityEngine.AudioClip>(L, 2))
                {
                    UnityEngine.AudioClip clip = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                    self.PlaySound(clip, false);
                    return 0;
                }
                // Four values mean self, path, isOneShot and group, where group may be nil as well
                // as a string.
                if (argCount == 4
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN
                    && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING))
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    bool isOneShot = LuaAPI.lua_toboolean(L, 3);
                    string group = LuaAPI.lua_tostring(L, 4);
                    self.PlaySound(path, isOneShot, group);
                    return 0;
                }
                // Three values with a string or nil path mean group was omitted, so the C# default
                // "zh" is passed explicitly; mgr:PlaySound("click", true) has a string in slot 2,
                // fails the AudioClip tests above and lands here.
                if (argCount == 3
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN)
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    bool isOneShot = LuaAPI.lua_toboolean(L, 3);
                    self.PlaySound(path, isOneShot, "zh");
                    return 0;
                }
                // Path only: isOneShot and group take their C# defaults, false and "zh".
                if (argCount == 2
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    self.PlaySound(path, false, "zh");
                    return 0;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when the arguments fit none of the five shapes, such as a number for the
            // path or a non-boolean isOneShot.
            return LuaAPI.luaL_error(L, "invalid arguments to SoundManager.PlaySound!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PauseSound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                self.PauseSound();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_StopSound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // StopSound also resets the round-robin source index to 0 and clears the pool map,
                // which PauseSound leaves as they are.
                self.StopSound();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_StartClipPlay(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // Slot 2 is read as a string without a type check before being handed to
                // StartClipPlay.
                string clipName = LuaAPI.lua_tostring(L, 2);
                self.StartClipPlay(clipName);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetAduioClip(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                int argCount = LuaAPI.lua_gettop(L);

                // GetAduioClip is an iterator method, so calling it here runs none of its body;
                // the enumerator is pushed back to Lua, and nothing loads and the callback never
                // fires until the caller drives it, for example through a coroutine runner.
                if (argCount == 4
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && translator.Assignable<Action<UnityEngine.AudioClip>>(L, 3)
                    && translator.Assignable<UnityEngine.AudioType>(L, 4))
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    Action<UnityEngine.AudioClip> callback = translator.GetDelegate<Action<UnityEngine.AudioClip>>(L, 3);
                    UnityEngine.AudioType audioType;
                    // The AudioType comes through the translator because it is a C# enum rather
                    // than a Lua primitive.
                    translator.Get(L, 4, out audioType);
                    System.Collections.IEnumerator routine = self.GetAduioClip(path, callback, audioType);
                    translator.PushAny(L, routine);
                    // One result: the enumerator object.
                    return 1;
                }
                // Without a type argument the C# default AudioType.MPEG is supplied, which makes
                // GetAduioClip append ".mp3" to the URL when it falls through to the web request.
                if (argCount == 3
                    && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && translator.Assignable<Action<UnityEngine.AudioClip>>(L, 3))
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    Action<UnityEngine.AudioClip> callback = translator.GetDelegate<Action<UnityEngine.AudioClip>>(L, 3);
                    System.Collections.IEnumerator routine = self.GetAduioClip(path, callback, UnityEngine.AudioType.MPEG);
                    translator.PushAny(L, routine);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SoundManager.GetAduioClip!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_MuteBgm(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // Getters push one value and return 1 after the try; a failure returns through
                // luaL_error instead.
                LuaAPI.lua_pushboolean(L, self.MuteBgm);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_MuteSound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, self.MuteSound);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_SoundSource(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // SoundSource is only assigned inside PlaySound when it starts a clip, so it
                // refers to the AudioSource of the most recent such call.
                translator.Push(L, self.SoundSource);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_MuteBgm(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // Setters take the new value from slot 2; lua_toboolean treats every value except
                // nil and false as true, so mgr.MuteBgm = 0 sets it to true.
                self.MuteBgm = LuaAPI.lua_toboolean(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Nothing is pushed, so the setter reports 0 results.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_MuteSound(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SoundManager self = (SoundManager)translator.FastGetCSObj(L, 1);
                // Same boolean conversion as the MuteBgm setter.
                self.MuteSound = LuaAPI.lua_toboolean(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}

using System;
using XLua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// The enum pushers the generated enum wraps call on the translator; the runtime lives in another
    /// assembly, so they are extension methods. An enum value reaches Lua as a boxed C# value.
    /// </summary>
    public static class WrapPusher
    {
        public static void PushUIID(this ObjectTranslator translator, IntPtr L, UIID val)
        {
            translator.PushAny(L, val);
        }

        public static void PushUIAnimationState(this ObjectTranslator translator, IntPtr L, UIAnimationState val)
        {
            translator.PushAny(L, val);
        }

        public static void PushAssetType(this ObjectTranslator translator, IntPtr L, AssetType val)
        {
            translator.PushAny(L, val);
        }
    }
}

/*
 * Holds a list of component-to-asset entries so a UI can drop its asset references and get them
 * back from ResourcesManager later. Serilize records each component's current asset name and type,
 * and for an Image also the sprite's rect, pivot and border. ClearAsset empties the components,
 * and LoadSerizeInfoAsset loads each recorded asset and rebuilds it onto its component. The unload
 * methods empty the components and release the assets. GetAsset and SetAsset map RawImage, Image,
 * AudioSource and Renderer to their texture, sprite, clip or shared material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面序列化的资源引用：每项的 Object 是接收资源的组件（RawImage/Image/AudioSource/Renderer），
/// 打开时按 BundleName/AssetName 从 ResourcesManager 加载并赋给它
/// </summary>
[Serializable]
public class SerilizeInfo
{
    [SerializeField]
    private List<SInfoObject> m_InfoList = new List<SInfoObject>();

    /// <summary>
    /// 记录每个组件当前引用的资源名称、类型与 Sprite 数据
    /// </summary>
    public void Serilize()
    {
        foreach (SInfoObject info in m_InfoList)
        {
            Image image = info.Object as Image;
            if (image != null && image.sprite != null)
            {
                Sprite sp = image.sprite;
                info.AssetName = sp.texture.name;
                info.SpName = sp.name;
                info.SpriteRect = sp.rect;
                // Sprite.pivot is in pixels, but Sprite.Create expects a fraction of the rect, so
                // the pivot is divided by the rect size; for example, pivot (50,25) in a 100x50
                // rect is stored as (0.5,0.5).
                info.SpritePivot = new Vector2(sp.pivot.x / sp.rect.width, sp.pivot.y / sp.rect.height);
                info.SpriteBorder = sp.border;
                info.Type = AssetType.Texture;
                continue;
            }
            UnityEngine.Object asset = GetAsset(info);
            if (asset != null)
            {
                info.AssetName = asset.name;
                // Anything that is neither a Texture nor an AudioClip is recorded as Material.
                info.Type = asset is Texture ? AssetType.Texture : asset is AudioClip ? AssetType.AudioClip : AssetType.Material;
            }
        }
    }

    /// <summary>
    /// 清掉组件上的资源引用（资源留给加载时再赋）
    /// </summary>
    public void ClearAsset()
    {
        foreach (SInfoObject info in m_InfoList)
        {
            SetAsset(info, null);
        }
    }

    /// <summary>
    /// 加载全部资源并赋给组件，全部完成后回调（缺失的资源由 ResourcesManager 报错，不回调）
    /// </summary>
    public void LoadSerizeInfoAsset(Action cb)
    {
        // Starts at 1 so the callback cannot fire while the loop is still issuing loads, even if a
        // load completes at once. For example, two entries raise the count to 3, their two
        // completions leave 1, and the final done() brings it to 0.
        int count = 1;
        Action done = () =>
        {
            if (--count == 0 && cb != null)
            {
                cb();
            }
        };
        foreach (SInfoObject info in m_InfoList)
        {
            if (info.Object == null || string.IsNullOrEmpty(info.AssetName))
            {
                continue;
            }
            count++;
            ResourcesManager.I.Load(info.BundleName, info.AssetName, obj =>
            {
                SetAsset(info, obj as UnityEngine.Object);
                done();
            }, info.Type);
        }
        // Releases the starting count, so with no loadable entries cb runs straight away.
        done();
    }

    /// <summary>
    /// 卸载组件上引用着 asset 的项
    /// </summary>
    public void UnloadSerizeInfoAsset_Single(UnityEngine.Object asset)
    {
        foreach (SInfoObject info in m_InfoList)
        {
            UnityEngine.Object now = GetAsset(info);
            Sprite sp = now as Sprite;
            // Matches the component's current asset, or an Image whose sprite was built from the
            // given texture; a null asset matches nothing.
            if (asset != null && (now == asset || (sp != null && sp.texture == asset)))
            {
                Unload(info);
            }
        }
    }

    /// <summary>
    /// 卸载全部资源
    /// </summary>
    public void UnLoadSerizeInfoAsset()
    {
        foreach (SInfoObject info in m_InfoList)
        {
            Unload(info);
        }
    }

    void Unload(SInfoObject info)
    {
        SetAsset(info, null);
        if (!string.IsNullOrEmpty(info.AssetName))
        {
            ResourcesManager.I.UnLoadAssetBundleAsset(info.BundleName, info.AssetName);
        }
    }

    static UnityEngine.Object GetAsset(SInfoObject info)
    {
        UnityEngine.Object target = info.Object;
        if (target is RawImage)
        {
            return ((RawImage)target).texture;
        }
        if (target is Image)
        {
            return ((Image)target).sprite;
        }
        if (target is AudioSource)
        {
            return ((AudioSource)target).clip;
        }
        if (target is Renderer)
        {
            return ((Renderer)target).sharedMaterial;
        }
        return null;
    }

    /// <summary>
    /// 把资源赋给组件，Image 用 Sprite 数据从贴图生成 Sprite
    /// </summary>
    static void SetAsset(SInfoObject info, UnityEngine.Object asset)
    {
        UnityEngine.Object target = info.Object;
        if (target is RawImage)
        {
            ((RawImage)target).texture = asset as Texture;
        }
        else if (target is Image)
        {
            Texture2D tex = asset as Texture2D;
            // Atlas entries cut out the recorded rect, while other entries use the whole texture.
            Rect rect = info.IsAtlas ? info.SpriteRect : new Rect(0, 0, tex != null ? tex.width : 0, tex != null ? tex.height : 0);
            ((Image)target).sprite = tex == null ? null : Sprite.Create(tex, rect, info.SpritePivot, 100, 0, SpriteMeshType.FullRect, info.SpriteBorder);
        }
        else if (target is AudioSource)
        {
            ((AudioSource)target).clip = asset as AudioClip;
        }
        else if (target is Renderer)
        {
            ((Renderer)target).sharedMaterial = asset as Material;
        }
        else if (target != null)
        {
            Debug.LogError("SerilizeInfo 不支持的组件 " + target.GetType().Name);
        }
    }
}

/*
 * Keeps the current model and view for a UI and tears them down. UnLoad clears both, lets the view
 * release its assets, destroys the view object, drops the reference, and then unloads the bundle
 * asset named by ABName and AssetName. RegisterModel and RefreshModel both simply replace the
 * model.
 */
using UnityEngine;

/// <summary>
/// UIManager 为每个界面ID创建的控制器：持有模型与界面，清理与卸载
/// </summary>
public class UIController : BaseController
{
    public BaseModle Model { get; private set; }
    public BaseView View { get; private set; }

    public override void Init()
    {
    }

    public override void RegisterModel(BaseModle model)
    {
        Model = model;
    }

    public override void RefreshModel(BaseModle model)
    {
        Model = model;
    }

    public override void RegisterView(BaseView view)
    {
        View = view;
    }

    public override void UnregisterView()
    {
        View = null;
    }

    public override void Clear()
    {
        if (Model != null)
        {
            Model.Clear();
        }
        if (View != null)
        {
            View.Clear();
        }
    }

    /// <summary>
    /// 卸载界面的资源并销毁界面，再卸载它的资源包资源
    /// </summary>
    public override void UnLoad()
    {
        Clear();
        if (View != null)
        {
            View.UnLoad();
            Object.Destroy(View.gameObject);
            UnregisterView();
        }
        ResourcesManager.I.UnLoadAssetBundleAsset(ABName, AssetName);
    }
}

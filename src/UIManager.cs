/*
 * Keeps per-screen controllers, models and cached views keyed by UIID, and drives opening,
 * closing, going back and unloading of screens under this object's transform. Init must run first:
 * it sets the parent transform and creates a controller and a model for every UIID except None.
 * For any id without a registered controller or model, OpenViewAsync logs an error and stops.
 * Opening pairs the controller with the model and the view, then either reuses a cached view or
 * loads and instantiates the prefab and caches it. Closing pushes the id onto a stack that
 * BackView pops to restore earlier screens, while curOpenViewID tracks the screen being shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager:SingletonMono<UIManager>
{
    private Transform rootTr;

    #region 数据

    /// <summary>
    /// One controller per UIID, filled by RegisterController during Init.
    /// </summary>
    private Dictionary<UIID, BaseController> controllerDic = new Dictionary<UIID, BaseController>();

    private Dictionary<UIID, BaseModle> modelDic = new Dictionary<UIID, BaseModle>();

    /// <summary>
    /// Filled only when a prefab load finishes in OpenViewAsync, and emptied per id by UnloadView.
    /// </summary>
    private Dictionary<UIID, BaseView> viewDic = new Dictionary<UIID, BaseView>();

    /// <summary>
    /// Set to None when nothing is open or the back stack has run empty.
    /// </summary>
    private UIID curOpenViewID = UIID.None;

    /// <summary>
    /// Ids of closed screens with the newest on top, so BackView restores them in the reverse of
    /// the order they were closed.
    /// </summary>
    private Stack<UIID> uiCloseStackIds = new Stack<UIID>();
    #endregion

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 加载界面
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="name">资源名字</param>
    /// <param name="callBack">回调</param>
    public void LoadCommonUIAsync(string path, string name, Action<System.Object> callBack)
    {
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="id">界面ID</param> 
    /// <param name="path">路径</param>
    /// <param name="viewName">资源名字</param>
    /// <param name="callBack">回调</param>
    /// <param name="isCloseCurView">是否关闭当前界面</param>
    public void OpenViewAsync(UIID id, string path, string viewName, Action<BaseController> callBack, bool isCloseCurView = true)
    {

        // The default isEnterStack pushes the current screen onto the back stack, and reopening
        // the same id skips the close so it is not stacked onto itself.
        if (isCloseCurView)
        {
            if (id != curOpenViewID)
            {
                CloseView(curOpenViewID);//关闭当前界面
            }
        }

        BaseController controller = null;
        BaseModle model = null;
        if (controllerDic.TryGetValue(id, out controller))
        {
            // The controller is initialised again on every open, including reopening a cached
            // view.
            controller.Init();
        }
        else
        {
            Debug.LogError(id.ToString()+"Controller 出错了，没有被找到，请确定是否被注册过");
            return;
        }

        if (modelDic.TryGetValue(id, out model))
        {
            model.Init();
        }
        else
        {
            Debug.LogError(id.ToString() + "Model 出错了，没有被找到，请确定是否被注册过");
            return;
        }

        BaseView view = null;
        if (viewDic.TryGetValue(id, out view))
        {
            // If the cached view reports invalid, nothing is registered, no callback runs and
            // curOpenViewID stays unchanged.
            if (view.IsVaild())
            {
                if (controller != null && model != null)
                {
                    controller.RegisterModel(model);
                    controller.RegisterView(view);
                    controller.ABName = path;
                    controller.AssetName = viewName;


                    // The callback runs before the view opens, so it can set up the controller
                    // before the view is first shown.
                    if (callBack != null)
                    {
                        callBack(controller);
                    }

                    curOpenViewID = id;

                    view.OpenView();//刷新界面显示
                }
            }
        }
        else
        {
            ResourcesManager.I.Load(path, viewName, (object obj) =>
            {
                GameObject go = obj as GameObject;
                // Parented under rootTr, which Init sets to this object's transform.
                go = GameObject.Instantiate(go, rootTr);
                view = go.GetComponent<BaseView>();

                if (controller != null && model != null)
                {
                    controller.RegisterModel(model);
                    controller.RegisterView(view);
                    controller.ABName = path;
                    controller.AssetName = viewName;
                    if (callBack != null)
                    {
                        callBack(controller);
                    }

                    view.Init();                    

                    curOpenViewID = id;

                    view.OpenView();//刷新界面显示
                }

                // Cached so that later opens of this id take the branch above instead of loading
                // again.
                viewDic[id] = view;

                go.SetActive(true);


            }, AssetType.GameObjct);
        }
    }

    public void CloseView(UIID id,bool isEnterStack=true, bool isFalseActive = false)
    {
        BaseView view = null;
        // An id with no cached view, such as None, is ignored and not pushed.
        viewDic.TryGetValue(id,out view);

        if (view == null)
        {
            return;
        }

        if (isEnterStack)
        {
            uiCloseStackIds.Push(id);
        }

        view.CloseView(isFalseActive);
    }

    /// <summary>
    /// 返回上一个界面
    /// </summary>
    public void BackView()
    {       
        // Passing false keeps the screen being left off the back stack, so a later BackView will
        // not restore it.
        CloseView(curOpenViewID, false);
        if (uiCloseStackIds.Count > 0)
        {
            // For example, open A and then B: opening B pushed A, so here A is popped, recovered
            // and becomes current.
            UIID id = uiCloseStackIds.Pop();
            BaseView view = null;
            if (viewDic.TryGetValue(id,out view))
            {
                if (view != null)
                {                 
                    view.RecoverfromClose();

                    curOpenViewID = id;
                }
                else
                {
                    // A stacked id without a usable view is skipped by recursing; each call pops
                    // one entry, so the recursion stops once the stack is empty.
                    BackView();
                }
            }
            else
            {
                BackView();
            }
        }
        else
        {
            curOpenViewID = UIID.None;
        }
    }

    /// <summary>
    /// 卸载界面
    /// </summary>
    /// <param name="id"></param>
    public void UnloadView(UIID id)
    { 
        // The view is dropped before the controller lookup, so it is removed even when the id has
        // no controller.
        viewDic.Remove(id);

        BaseController ctrl = null;
        controllerDic.TryGetValue(id, out ctrl);
        if (ctrl == null)
        {
            Debug.LogError(id.ToString()+" 没有被发现！！！");
            return;
        }       
        ctrl.UnLoad();
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// 注册控制器
    /// </summary>
    private void RegisterController()
    {
        // Each UIID value except None gets a new UIController, and calling Init again replaces the
        // existing ones.
        foreach (UIID id in Enum.GetValues(typeof(UIID)))
        {
            if (id != UIID.None)
            {
                controllerDic[id] = new UIController();
            }
        }
    }

    /// <summary>
    /// 注册模型
    /// </summary>
    private void RegisterModel()
    {
        foreach (UIID id in Enum.GetValues(typeof(UIID)))
        {
            if (id != UIID.None)
            {
                // One plain model per UIID except None, with the same keys as the controllers.
                modelDic[id] = new BaseModle();
            }
        }
    }
    public void Init()
    {
        // Must run before any open, since views are instantiated under rootTr and lookups need the
        // registered controllers and models.
        rootTr = transform;
        RegisterController();
        RegisterModel();
    }

    /// <summary>
    /// 初始化MVC
    /// </summary>
    private void InitMVC()
    {
        // Initialises every registered controller first, then every model.
        foreach (var item in controllerDic)
        {
            item.Value.Init();
        }
        foreach (var item in modelDic)
        {
            item.Value.Init();
        }
    }
}

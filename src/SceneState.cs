using UnityEngine;

/// <summary>
/// SceneState
/// </summary>
public class SceneState : BaseState
{
    public static GameObject mUIRoot;
    protected GameObject panelGameObject;

    /// <summary>
    /// 调用显示状态
    /// </summary>
    public override void OnEnter()
    {
        // Entering builds a copy of this object under mUIRoot, so mUIRoot must be set before any
        // state is entered.
        panelGameObject = Instantiate(gameObject) as GameObject;
        panelGameObject.transform.SetParent(mUIRoot.transform, false);
        // Updates then go to the copy's component, not to this template.
        mStateCurrent = panelGameObject.GetComponent<SceneState>();
    }
    /// <summary>
    /// 调用，是否状态
    /// </summary>
    public override void OnLeave()
    {
        // Leaving destroys only the copy; the template stays for the next entry.
        Destroy(panelGameObject);
    }
    /// <summary>
    /// UI数据更新
    /// </summary>
    public override void OnUpdate()
    {
        if (mStateCurrent != null)
            mStateCurrent.OnUpdate();
    }
    /// <summary>
    /// 添加单用户界面处理脚本
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public T AddInChild<T>(GameObject obj) where T : SceneState
    {
        T script = obj.GetComponent<T>();
        if (script == null) script = obj.AddComponent<T>();
        return script;
    }
    /// <summary>
    /// 添加UI界面处理脚本
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public T AddChild<T>(GameObject obj) where T : SceneState
    {
        // Reuses an existing component of type T instead of adding a second one.
        T script = obj.GetComponent<T>();
        if (script == null) script = obj.AddComponent<T>();
        // Unlike AddInChild, this also links the new state to this one as its parent.
        script.mStateParent = this;
        return script;
    }

}

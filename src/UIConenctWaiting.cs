/*
 * Creates the connect-waiting panel from a Resources prefab under a given parent, or under the
 * shared UI root when no parent is given, and stores the callback on the new component.
 */
using System;
using UnityEngine;

public class UIConenctWaiting : MonoBehaviour
{
    GameObject labelContent;
    
    public Action<int> mcallback;
    
    public static UIConenctWaiting Create(Action<int> callback = null)
    {
        // With no UI root the call returns null and no panel is created.
        if(SceneState.mUIRoot)
            return Create(SceneState.mUIRoot, callback);
        else
            return null;
    }
    public static UIConenctWaiting Create(GameObject parent, Action<int> callback)
    {
        Transform   containerTr = parent.transform;
        GameObject  prefab = Resources.Load<GameObject>("UI/Prefab/UIprefab/Panel - Connect");
        GameObject  clone = GameObject.Instantiate(prefab) as GameObject;
        UIConenctWaiting ui = clone.AddComponent<UIConenctWaiting>();
        // Passing false keeps the prefab's local position, rotation and scale under the container
        // instead of its world values.
        clone.transform.SetParent(containerTr, false);
        ui.mcallback = callback;
        
        return ui;
    }
    void DestroyMe()
    {
        Destroy(gameObject);
    }
    
}

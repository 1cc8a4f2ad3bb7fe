/*
 * Base for popups listing rewards from a T; Init finds the background collider, item template and
 * grid, and a background click destroys the popup.
 */
using UnityEngine;


public class StateShowContent<T> : MonoBehaviour {

    protected GameObject colliderBox;
    protected GameObject itemPrefab;
    protected GameObject grid;

    protected int rewardNum;

    private void InitGameObject()
    {
        colliderBox = GenericHelper.FindChildByName(gameObject, "Collierbg", true);
        itemPrefab = GenericHelper.FindChildByName(gameObject, "SpriteItem", true);
        grid = GenericHelper.FindChildByName(gameObject, "Grid", true);
        UIEventListener.Get(colliderBox).onClick = DestorySelf;
    }

    public virtual void Init(T info)
    {
        InitGameObject();
    }

    public virtual void ShowRewards(T info)
    {

    }

    //设置表格位置
    public void SetGridPos()
    {
        // Shifts the grid left 113 units per item after the first, e.g. rewardNum 3 gives -226.
        float posX = -113 * (rewardNum - 1);
        grid.transform.localPosition = new Vector3(posX, 0, 0);
    }

    private void DestorySelf(GameObject go)
    {
        Destroy(gameObject);
    }
}

using UnityEngine;

/// <summary>
/// One equip slot of the decoration screen. An empty slot opens the owned pieces to choose one
/// for it; a filled slot opens its piece's upgrade panel.
/// </summary>
public class DecorationItem : MonoBehaviour
{
    int trough;
    DecorationInfo info;

    public void Init(int trough, DecorationInfo info)
    {
        this.trough = trough;
        this.info = info;
        GameObject icon = GenericHelper.FindChildByName(gameObject, "Icon");
        GameObject lvLabel = GenericHelper.FindChildByName(gameObject, "LvLabel");
        icon.SetActive(info != null);
        lvLabel.SetActive(info != null);
        if (info != null)
        {
            icon.GetComponent<UISprite>().spriteName = info.GetBaseData().decorationIcon;
            lvLabel.GetComponent<UILabel>().text = "Lv." + info.Level;
        }
        UIEventListener.Get(gameObject).onClick = OnSlot;
    }

    void OnSlot(GameObject go)
    {
        GameRuntimeData.chooseEquipTrough = trough;
        if (info == null)
        {
            GameRuntimeData.enterType = EnterType.choose;
            UIStateManager.share.ToStateFragment();
            return;
        }
        GameRuntimeData.enterType = EnterType.upgrade;
        GameRuntimeData.decorationState = DecorationState.complete;
        GameObject root = GenericHelper.GetParentByName(gameObject, "AnchorCenter");
        GameObject prefab = Resources.Load("UI/Prefab/UIprefab/Panel - ShowDecorationInfo") as GameObject;
        NGUITools.AddChild(root, prefab).AddComponent<StateShowDecorationInfo>().Init(info);
    }
}

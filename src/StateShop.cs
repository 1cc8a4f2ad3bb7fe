/*
 * Runs the weapon shop as a three-slot carousel. Three containers cloned from a Location template
 * each hold one weapon model. The arrow buttons move the selection index, update
 * GameRuntimeData.currentselectEquipment and the upgrade panel, then animate the models in a
 * coroutine. Between moves positions[0] holds the selected weapon, positions[1] the next and
 * positions[2] the previous, and each rotation reparents models to keep that. Setup runs in Start,
 * or after the weapon guide is dismissed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateShop : SceneState {

    /// <summary>
    /// Shop weapons in display order; selectWeaponId indexes this list.
    /// </summary>
    private List<WeaponData> weaponInshop = new List<WeaponData>();
    private GameObject buttonReturn = null;
    private GameObject Template_Item = null;

    /// <summary>
    /// Maps a shop item object to its weapon id for OnButtonChoose and InitShopCondition.
    /// </summary>
    private Dictionary<GameObject, int> weaponGameObject = new Dictionary<GameObject, int>();

    private GameObject btnLeft;
    private GameObject btnRight;
    private GameObject locations;
    private GameObject location;
    private Transform posCenter;
    private Transform posLeft;
    private Transform posRight;
    private List<int> ids = new List<int>();
    private List<WeaponInfo> weapons = new List<WeaponInfo>();
    private int weaponCount;
    private List<GameObject> positions = new List<GameObject>();
    /// <summary>
    /// Scratch slots that the rotation coroutines fill with the models under positions[0..2].
    /// </summary>
    private Transform[] weaponObjs = new Transform[3];
    public static StateShop share;
    public UIEquipmentItemUpgrade weaponUpgrade;
    private void Awake()
    {
        share = this;
    }
    private GameObject root;
    private int selectWeaponId;
    private GameObject guide1;
    private GameObject guide2;
    private int createId;
    /// <summary>
    /// True while a rotation coroutine runs; the arrow handlers ignore clicks until the coroutine's
    /// last step clears it.
    /// </summary>
    private bool isRotate;
    void Start()
    {
        guide1 = GenericHelper.FindChildByName(gameObject, "Guide1", true);
        guide2 = GenericHelper.FindChildByName(gameObject, "Guide2", true);

        GameObject[] scaleAnchor = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale", true);
        foreach (GameObject anchor in scaleAnchor)
        {
            GenericHelper.IpadScale(anchor, false);
        }

        GameObject[] scaleAnchor1 = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScaleGuide", true);
        foreach (GameObject anchor in scaleAnchor1)
        {
            GenericHelper.IpadScale(anchor, true);
        } 

        // While the EnterWeapon guide is pending, only the overlays and the buttonknow handler are
        // set up; the carousel is built when that button calls FinishGuide.
        if (GuideManager.Share.CheckGuide(GuideManager.GuideType.EnterWeapon))
        {

            if (guide1)
            {
                guide1.SetActive(true);
            }

            if (guide2)
            {
                guide2.SetActive(true);
            }

            GameObject buttonKnow = GenericHelper.FindChildByName(gameObject, "buttonknow", true);
            if (buttonKnow)
            {
                UIEventListener.Get(buttonKnow).onClick = (go) => { FinishGuide(); };

                PlayerGuideMain.share.InitData(buttonKnow.transform, new Transform[] { buttonKnow.transform }, GuideManager.GuideType.EnterWeapon);
            }
        }
        else
        {
            Init();
            UIStateManager.share.ShowCommon();
            UIStateManager.share.SetMusicAndVoice();
        }
    }

    private void FinishGuide()
    {
        if (guide1)
        {
            guide1.SetActive(false);
        }

        if (guide2)
        {
            guide2.SetActive(false);
        }

        Init();
    }

    /// <summary>
    /// Destroys the mapped objects but keeps their entries, unlike ClearShopList.
    /// </summary>
    public void fresh()
    {
        foreach (var pair in weaponGameObject)
        {
            if (pair.Key)
            {
                Destroy(pair.Key);
            }
        }
    }

    /// <summary>
    /// Seeds the runtime selection with the player's selected weapon. It then builds the slot
    /// containers before the models, since CreateWeapon fills positions.
    /// </summary>
    private void Init()
    {
        if (gameObject)
        {
            root = gameObject;
        }
       
        weaponUpgrade = GenericHelper.FindChildByName(root, "panel-WeaponUpgrade", true).GetComponent<UIEquipmentItemUpgrade>();

        buttonReturn = GenericHelper.FindChildByName(root, "Button - Return", true);

        btnLeft = GenericHelper.FindChildByName(gameObject, "Button - Left", true);
        btnRight = GenericHelper.FindChildByName(gameObject, "Button - Right", true);
        posCenter = GenericHelper.FindChildByName(gameObject, "PosCenter", true).transform;
        posLeft = GenericHelper.FindChildByName(gameObject, "PosLeft", true).transform;
        posRight = GenericHelper.FindChildByName(gameObject, "PosRight", true).transform;
        locations = GenericHelper.FindChildByName(gameObject, "Locations", true);
        location = GenericHelper.FindChildByName(gameObject, "Location", true);

        UIEventListener.Get(buttonReturn).onClick = OnReturnMain;
        UIEventListener.Get(btnLeft).onClick = (go) => { OnChangeWeaponLeft(); };
        UIEventListener.Get(btnRight).onClick = (go) => { OnChangeWeaponRight(); };

        GameRuntimeData.currentselectEquipment =  GameRuntimeData.GetPlayerWeaponSelected().id;

        InitShopList();
        InitWeapon();
    }

    private void InitShopList()
    {
        weaponInshop = GameRuntimeData.GetWeaponsInShop();
        weaponCount = weaponInshop.Count;

        // The local location is the clone; this.location is the template copied.
        for (int i = 0; i < 3;i++ )
        { 
            GameObject location = NGUITools.AddChild(locations, this.location);
            location.SetActive(true);
            positions.Add(location);
        }
    }
    /// <summary>
    /// Finds the index to show first: the mission's weapon when entering from a mission, otherwise
    /// the current selection. With no match, selectWeaponId keeps its prior value (0 at first). The
    /// mission flag is cleared so later visits use the normal selection.
    /// </summary>
    private void InitWeapon()
    {
        for (int i = 0; i < weaponInshop.Count;i++ )
        {
            if (!GameRuntimeData.isEnterFromMission)
            {
                if (weaponInshop[i].id == GameRuntimeData.currentselectEquipment)
                {
                    selectWeaponId = i;
                }
            }
            else
            {
                if (weaponInshop[i].id == GameRuntimeData.selectFromMissionId)
                {
                    selectWeaponId = i;
                }
            }
        }

        GameRuntimeData.currentselectEquipment = weaponInshop[selectWeaponId].id;
        GameRuntimeData.isEnterFromMission = false;

        CreateWeapon(); 
        weaponUpgrade.ShowWeapon(weaponInshop[selectWeaponId].id);
    }

    /// <summary>
    /// Only the item whose id equals the current selection shows Spriteselect and hides bg; every
    /// other item gets the reverse.
    /// </summary>
    private void InitShopCondition()
    {
        foreach (var pair in weaponGameObject)
        {
            GenericHelper.FindChildByName(pair.Key, "Spriteselect", true).SetActive(false);
            GenericHelper.FindChildByName(pair.Key, "bg", true).SetActive(true);
            if (pair.Value == GameRuntimeData.currentselectEquipment)
            {
                GenericHelper.FindChildByName(pair.Key, "Spriteselect", true).SetActive(true);
                GenericHelper.FindChildByName(pair.Key, "bg", true).SetActive(false);
            }
        }
    }

    private void OnChangeWeaponLeft()
    {
        if (!isRotate)
        {
            isRotate = true;

            // Wraps from first to last, e.g. with 5 weapons index 0 becomes 4.
            if (selectWeaponId > 0)
            {

                selectWeaponId--;
            }
            else
            {
                selectWeaponId = weaponInshop.Count - 1;
            }

            GameRuntimeData.currentselectEquipment = weaponInshop[selectWeaponId].id;

            weaponUpgrade.ShowWeapon(weaponInshop[selectWeaponId].id);

            StartCoroutine(RotateGunLeft());
        }

    }

    private void OnChangeWeaponRight()
    {
        if (!isRotate)
        {
            isRotate = true;



            // Wraps from the last index back to 0.
            if (selectWeaponId < weaponInshop.Count - 1)
            {
                selectWeaponId++;
            }
            else
            {
                selectWeaponId = 0;
            }

            GameRuntimeData.currentselectEquipment = weaponInshop[selectWeaponId].id;

            weaponUpgrade.ShowWeapon(weaponInshop[selectWeaponId].id);

            StartCoroutine(RotateGunRight());
        }
    }

    /// <summary>
    /// Ids are treated as running 0..weaponCount-1 and wrap at both ends. With 5 weapons and
    /// current id 4, ids becomes [4, 0, 3], placed at centre, left and right. Unowned weapons are
    /// created from the id so their prefab can still be shown.
    /// </summary>
    private void CreateWeapon()
    {
        ids.Clear();
        int currentId = weaponInshop[selectWeaponId].id;
        ids.Add(currentId);
        if (currentId == weaponCount-1) {
            ids.Add(0);
        }
        else
        {
            ids.Add(currentId + 1);
        }

        if (currentId == 0)
        {
            ids.Add(weaponCount-1);
        }
        else
        {
            ids.Add(currentId - 1);
        }

        weapons.Clear();
        foreach (int id in ids)
        {
            WeaponInfo weapon = UserInfoUtil.GetWeapon(id);
            if (weapon != null)
            {
                weapons.Add(weapon);
            }
            else
            {
                weapons.Add(WeaponInfo.Create(id));
            }
        }
        

        // An old model in the slot is destroyed first; a prefab that fails to load leaves the slot
        // empty.
        for (int i = 0; i < positions.Count; i++)
        {
            if (positions[i].transform.childCount > 0)
            {
                Destroy(positions[i].transform.GetChild(0).gameObject);
            }
            
            GameObject prefab = Resources.Load(weapons[i].GetBaseData().prefabUI) as GameObject;
            if (prefab)
            {
                GameObject weapon = NGUITools.AddChild(positions[i], prefab);
                if (i == 0)
                {
                    weapon.transform.localPosition = posCenter.localPosition;
                }
                else if (i == 1)
                {
                    weapon.transform.localPosition = posLeft.localPosition;
                }
                else
                {
                    weapon.transform.localPosition = posRight.localPosition;
                }
            }
        }
    }
    /// <summary>
    /// Runs after the selection moved right. The right-hand model is replaced by the weapon after
    /// the new selection, created under positions[1] at posRight. The old centre then moves right,
    /// the old left model (now selected) moves to centre, and the new model sweeps left.
    /// </summary>
    private IEnumerator RotateGunRight()
    {
        if (GameRuntimeData.currentselectEquipment == weaponCount-1)
        {
            createId = 0;
        }
        else
        {
            createId = weaponInshop[selectWeaponId].id + 1;
        }
        weaponObjs[0] = positions[0].transform.GetChild(0);
        weaponObjs[1] = positions[1].transform.GetChild(0);
        weaponObjs[2] = positions[2].transform.GetChild(0);
        if (weaponObjs[2].gameObject != null) {
            Destroy(weaponObjs[2].gameObject);

        }
        WeaponInfo weapon = UserInfoUtil.GetWeapon(createId);
        if (weapon == null)
        {
            weapon = WeaponInfo.Create(createId);
        }
        GameObject prefab = Resources.Load(weapon.GetBaseData().prefabUI) as GameObject;
        weaponObjs[2] = NGUITools.AddChild(positions[1], prefab).transform;
        weaponObjs[2].transform.localPosition = posRight.localPosition;

        // Each frame covers Time.deltaTime*10 of the remaining distance. At 60 fps that is about a
        // sixth per frame, so 0.5 s (about 30 frames) leaves under 1% of the gap.
        float time = 0f;
        while (time < 0.5f)
        {
            weaponObjs[0].localPosition = Vector3.Slerp(weaponObjs[0].localPosition, posRight.localPosition, Time.deltaTime * 10);
            weaponObjs[1].localPosition = Vector3.Slerp(weaponObjs[1].localPosition, posCenter.localPosition, Time.deltaTime * 10);
            weaponObjs[2].localPosition = Vector3.Slerp(weaponObjs[2].localPosition, posLeft.localPosition, Time.deltaTime * 10);

            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The new selection goes to positions[0] and the old one becomes previous in positions[2];
        // the new model stays in positions[1] as next.
        weaponObjs[0].transform.SetParent(positions[2].transform);
        weaponObjs[1].transform.SetParent(positions[0].transform);
        isRotate = false;
    }

    /// <summary>
    /// Mirrors RotateGunRight: the next model is destroyed and the weapon before the new selection
    /// is created under positions[2] at posLeft. The old centre goes left, the new model sweeps
    /// right, and the old previous model, now selected, goes to centre.
    /// </summary>
    private IEnumerator RotateGunLeft()
    {
        if (GameRuntimeData.currentselectEquipment == 0)
        {
            createId = weaponCount-1;
        }
        else
        {
            createId = weaponInshop[selectWeaponId].id - 1;
        }
        weaponObjs[0] = positions[0].transform.GetChild(0);
        weaponObjs[1] = positions[1].transform.GetChild(0);
        weaponObjs[2] = positions[2].transform.GetChild(0);
        if (weaponObjs[1].gameObject != null) {
            Destroy(weaponObjs[1].gameObject);
        }
        WeaponInfo weapon = UserInfoUtil.GetWeapon(createId);
        if (weapon == null)
        {
            weapon = WeaponInfo.Create(createId);
        }
        GameObject prefab = Resources.Load(weapon.GetBaseData().prefabUI) as GameObject;
        weaponObjs[1] = NGUITools.AddChild(positions[2], prefab).transform;


        weaponObjs[1].transform.localPosition = posLeft.localPosition;

        float time = 0f;
        while (time < 0.5f)
        {
            weaponObjs[0].localPosition = Vector3.Slerp(weaponObjs[0].localPosition, posLeft.localPosition, Time.deltaTime * 10);
            weaponObjs[1].localPosition = Vector3.Slerp(weaponObjs[1].localPosition, posRight.localPosition, Time.deltaTime * 10);
            weaponObjs[2].localPosition = Vector3.Slerp(weaponObjs[2].localPosition, posCenter.localPosition, Time.deltaTime * 10);

            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The old centre becomes next in positions[1] and the selection moves to positions[0]; the
        // new model stays in positions[2].
        weaponObjs[0].transform.SetParent(positions[1].transform);
        weaponObjs[2].transform.SetParent(positions[0].transform);

        isRotate = false;
    }
    public void OnReturnMain(GameObject go)
    {

        // The main-menu switch is passed as Save's callback, so it happens only when Save invokes
        // it.
        UserInfoUtil.Save(
            delegate()
            {
                UIStateManager.share.ToStateMainMenu();
            }
        );
    }
    private void ClearShopList()
    {
        foreach (var pair in weaponGameObject)
        {
            if (pair.Key != null)
            {
                Destroy(pair.Key);
            }
        }

        weaponGameObject.Clear();
    }

    /// <summary>
    /// A click on an unmapped object keeps the selection but still refreshes the highlights.
    /// </summary>
    public void OnButtonChoose(GameObject go)
    {
        int currentEquipmentID;
        if (weaponGameObject.TryGetValue(go, out currentEquipmentID))
        {
            GameRuntimeData.currentselectEquipment = currentEquipmentID;
            weaponUpgrade.ShowWeapon(currentEquipmentID);
        }
        InitShopCondition();
    }
}

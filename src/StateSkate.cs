/*
 * A scene state for browsing the player's skates. Start loads the data, finds the buttons, wires
 * them and shows the current skate. Left and right cycle currenID through 1..count with
 * wrap-around and rebuild the preview, which slides in from the side set by movePos. skateAndRole
 * holds the preview object, and it is destroyed before the next one is made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateSkate : SceneState 
{
    GameObject buttonReturn;
    GameObject buttonLeft;
    GameObject buttonRight;
    GameObject pivot;
    const int SKATE_LAYER = 1;

    ItemSkate item;
    Vector3 movePos = new Vector3(2,0,0);
    int currenID;
    int count;

    List<GameObject> skateAndRole = new List<GameObject>(); 
    Dictionary<int, SkateInfo> skateinfos = new Dictionary<int, SkateInfo>();

    /// <summary>
    /// Init must run before InitSkate, which needs item, skateinfos and currenID. InitButton must
    /// run before InitEvent, which wires the found buttons.
    /// </summary>
    void Start()
    {
        UIStateManager.share.ShowCommon(true);
        Init();
        InitButton();
        InitEvent();
        InitSkate();
    }

    void InitButton()
    {
        buttonReturn = GenericHelper.FindChildByName(gameObject, "ReturnButton", true);
        buttonLeft = GenericHelper.FindChildByName(gameObject, "Button - Left", true);
        buttonRight = GenericHelper.FindChildByName(gameObject, "Button - Right", true);
        pivot = GenericHelper.FindChildByName(gameObject, "Pivot", true);
    }

    void InitEvent()
    {
        UIEventListener.Get(buttonReturn).onClick = delegate (GameObject go) 
        {
            ButtonReturn();    
        };

        UIEventListener.Get(buttonLeft).onClick = delegate (GameObject go) 
        {
            ToLeft();
        };

        UIEventListener.Get(buttonRight).onClick = delegate (GameObject go) 
        {
            ToRight();
        };
    }

    void Init()
    {
        skateinfos = GameDataMng.UserInfo.SkateInfos;
        item = GetComponent<ItemSkate>();
        // Starts the browser at the skate the player has equipped.
        currenID = GameDataMng.UserInfo.currentSkate;
        count = skateinfos.Count;
    }

    void InitSkate()
    {
        ClearSkateAndRole();

        SkateInfo info = new SkateInfo();

        // Takes the entry whose key equals currenID. If none matches, the freshly made SkateInfo
        // stays in use.
        foreach(KeyValuePair<int,SkateInfo> element in skateinfos)
        {
            if(element.Key == currenID)
            {
                info = element.Value;
            }
        }
        if(info != null)
        {
            item.Init(info);
        }

        string role = GameDataMng.GameInfo.CostumeConfigs[GameDataMng.UserInfo.currentSelectCostume].uiPrefab;
        string skate = info.GetUIPrefab();

        GameObject prefab = Resources.Load(skate) as GameObject;
        GameObject SkateGO = NGUITools.AddChild(pivot,prefab);
        skateAndRole.Add(SkateGO);

        // The preview starts offset by movePos and tweens back over 1.5s. With (2,0,0) it starts 2
        // units left and slides right; with (-2,0,0) it starts 2 units right.
        Vector3 pos = SkateGO.transform.localPosition;
        SkateGO.transform.localPosition -= movePos;
        iTween.MoveTo(SkateGO,iTween.Hash("position",pos,"time",1.5f,"islocal",true));
    }

    /// <summary>
    /// Waits until the end of the frame so the preview's Model child exists, then sets the skate
    /// animation layer on the first stored object.
    /// </summary>
    IEnumerator SetLayerSkate()
    {
        yield return new WaitForEndOfFrame();
        GameObject model = GenericHelper.FindChildByName(skateAndRole[0],"Model",true);

        UIPlayerAnimator uiPlayScr = model.GetComponent<UIPlayerAnimator>();
        uiPlayScr.SetLayerSkate(SKATE_LAYER,0);
    }

    void ToLeft()
    {
        // Example with count 3: left from 1 wraps to 3. The wrap assumes the skate keys run from 1
        // to count.
        if(currenID == 1)
        {
            currenID = count;
        }
        else
        {
            currenID--;
        }
        movePos = new Vector3(-2,0,0);
        InitSkate();
    }

    void ToRight()
    {
        // Right from count wraps back to 1.
        if(currenID == count)
        {
            currenID = 1;
        }
        else
        {
            currenID++;
        }
        movePos = new Vector3(2,0,0);
        InitSkate();
    }
    void ClearSkateAndRole()
    {
        foreach(GameObject go in skateAndRole)
        {
            Destroy(go);
        }
        skateAndRole.Clear();
    }
    void ButtonReturn()
    {
        UIStateManager.share.ToStateHomePage();
    }
}

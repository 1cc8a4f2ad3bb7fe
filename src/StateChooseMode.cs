/*
 * Mode selection screen. The infinite mode button goes to the prepare state, the finite mode
 * button goes to the challenge state, and the return button plays the reverse cloud animation and
 * goes to the home page. Start also registers each mode button with the player guide, so the
 * matching guide step can point at it.
 */
using UnityEngine;

public class StateChooseMode : SceneState
{
    void Start()
    {
        GameObject scale = GenericHelper.FindChildByName(gameObject, "AnchorScale");
        GenericHelper.IpadScale(scale, false);
        GameObject infinity = GenericHelper.FindChildByName(gameObject, "InfiniteMode");
        GameObject finite = GenericHelper.FindChildByName(gameObject, "FiniteMode");
        GameObject buttonReturn = GenericHelper.FindChildByName(gameObject, "ButtonReturn");
        UIEventListener.Get(infinity).onClick = (go) => { UIStateManager.share.ToStatePrepare(); };
        UIEventListener.Get(finite).onClick = ToStateChallenge;
        UIEventListener.Get(buttonReturn).onClick = OnButtonReturn;
        UIStateManager.share.ShowCommon(true);
        // Each button is both the guide anchor and the single entry in the target array for its
        // own guide type.
        PlayerGuideMain.share.InitData(infinity.transform, new Transform[] { infinity.transform }, GuideManager.GuideType.ChooseInfiniteMode, null, false);
        PlayerGuideMain.share.InitData(finite.transform, new Transform[] { finite.transform }, GuideManager.GuideType.ChooseFiniteMode, null, false);
    }

    void ToPreparePanel(GameObject go)
    {
        UIStateManager.share.ToStateStage();
    }

    void ToStateChallenge(GameObject go)
    {
        UIStateManager.share.ToStateChallenge();
    }

    void OnButtonReturn(GameObject go)
    {
		Background.share.PlayReverseCloud();
        UIStateManager.share.ToStateHomePage();
    }
}

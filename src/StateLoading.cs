/*
 * Opens the scene's first UI state: Start calls Init, which reads the stored mode number from
 * GameRuntimeData.chooseModel, casts it to UIStateId and asks UIStateManager.share to switch to
 * the matching state. It then sets the background's home page sprite.
 */
using UnityEngine;



public class StateLoading : SceneState
{
    //========================================= 
    public GameObject myCooperationLogo;
    //========================================= 
    void Start()
    {
        Init();
    }

    //=========================================
    private void Init()
    {
        int chooseModel = GameRuntimeData.chooseModel;

        // Any value that matches no listed UIStateId, including an out-of-range integer, falls to
        // the default case and opens the main menu, just like MainMenu.
        switch ((UIStateId)chooseModel)
        {
            case UIStateId.MainMenu:
                UIStateManager.share.ToStateMainMenu();
                break;
            case UIStateId.Stage:
                UIStateManager.share.ToStateStage();
                break;
            case UIStateId.Shop:
                UIStateManager.share.ToStateShop();
                break;
            case UIStateId.Skate:
                UIStateManager.share.ToStateSkate();
                break;
            case UIStateId.Character:
                UIStateManager.share.ToCharcterUp();
                break;
            case UIStateId.Challenge:
                UIStateManager.share.ToStateChallenge();
                break;
            case UIStateId.Notice:
                UIStateManager.share.ToStateNotice();
                break;
            default:
                UIStateManager.share.ToStateMainMenu();
                break;
        }

        // Runs after the switch, whichever branch was taken.
        Background.share.SetHomePageSprite(true);
    }
}

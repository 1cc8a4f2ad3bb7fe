/*
 * Shows the main menu. Init runs once: it clears MainMenuManager.isLoading, finds the root's child
 * named "Main" as the background, turns it on and asks UIStateManager to open the home page state.
 * OnLeave reverses this by destroying the home page, hiding that background and destroying the
 * panel object.
 */
using UnityEngine;

public class StateMainMenu : SceneState
{
    //=========================================
    public GameObject panel_Homepage;

    //==============================
    StateHomePage mStateHomePage;
    GameObject MainBackground;
    bool m_start = false;
    //==============================
    void Start()
    {
        if (MainBackground != null)
        {
            MainBackground.SetActive(true);
        }


        Init();
    }
    //=================================================
    public override void OnLeave()
    {
        UIStateManager.share.DestroyHomePage();
        if (MainBackground != null)
        {
            MainBackground.SetActive(false);
        }
        Destroy(panelGameObject);
    }
    //=================================================
    private void Init()
    {
        // m_start keeps this setup from running twice on the same component.
        if (m_start == true)
            return;
        m_start = true;
        MainMenuManager.isLoading = false;
        MainBackground = GenericHelper.FindChildByName(transform.root.gameObject, "Main", true);
        if (MainBackground != null)
        {
            MainBackground.SetActive(true);
        }

        AddStates();

    }

    void AddStates()
    {
        UIStateManager.share.ToStateHomePage();
    }
}

/*
 * Checks SceneState's panel switching: ChangeToState clones the target panel under mUIRoot and
 * removes the previous clone, and ToStateLast goes back to the prior state. The states are bare
 * GameObjects whose clones are found by their (Clone) names. One frame runs after each change
 * because Unity destroys objects only at the end of a frame.
 */
using UnityEngine;
using Xunit;

public class StateTests
{
    [Fact]
    public void PanelIsClonedUnderTheRootOnEnterAndDestroyedOnLeave()
    {
        Play.Fresh();
        SceneState.mUIRoot = new GameObject("AnchorCenter");
        var manager = new GameObject("Manager").AddComponent<SceneState>();
        var shop = new GameObject("panel_Shop").AddComponent<SceneState>();
        var rank = new GameObject("panel_Rank").AddComponent<SceneState>();

        manager.ChangeToState(shop);
        EngineHost.Frame();
        Assert.NotNull(SceneState.mUIRoot.transform.Find("panel_Shop(Clone)"));

        manager.ChangeToState(rank);
        EngineHost.Frame();
        Assert.Null(SceneState.mUIRoot.transform.Find("panel_Shop(Clone)"));
        Assert.NotNull(SceneState.mUIRoot.transform.Find("panel_Rank(Clone)"));

        manager.ToStateLast();
        EngineHost.Frame();
        Assert.Equal(1, SceneState.mUIRoot.transform.childCount);
        Assert.NotNull(SceneState.mUIRoot.transform.Find("panel_Shop(Clone)"));
        Assert.Same(shop, manager.mStateCurrent);
    }
}

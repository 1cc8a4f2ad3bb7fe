/*
 * Plays a four-panel comic in sequence by starting one timed coroutine for each panel after the
 * first. Each coroutine shows its panel and hides the previous one. When the last panel appears,
 * the finishComic flag is set and saved, and the save callback waits one more interval before
 * moving to the loading state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class StateComicShow : SceneState
{
    //漫画界面
    List<GameObject> comicList = new List<GameObject>(); //1-4

    /// <summary>
    /// Seconds between panels; the delay before each panel is this value times its order.
    /// </summary>
    float kComicShowTime = 8;


    void Start()
    {
        var comic1 = GenericHelper.FindChildByName(gameObject, "Caricature1");
        var comic2 = GenericHelper.FindChildByName(gameObject, "Caricature2");
        var comic3 = GenericHelper.FindChildByName(gameObject, "Caricature3");
        var comic4 = GenericHelper.FindChildByName(gameObject, "Caricature4");
        comicList.Add(comic1);
        comicList.Add(comic2);
        comicList.Add(comic3);
        comicList.Add(comic4);
        SetAllComic();
    }

    void SetAllComic()
    {
        var num = comicList.Count;
        // The loop starts at 1 because each coroutine also needs the previous panel. At 8 seconds
        // per panel, panels 2, 3 and 4 appear at 8, 16 and 24 seconds.
        for (var i = 1; i < num; i++)
        {
            StartCoroutine(ShowOneComic(comicList[i], comicList[i - 1], i));
        }
    }

    IEnumerator ShowOneComic(GameObject current, GameObject last, int order)
    {

        if (order == 2 || order == 3)
        {
            yield return new WaitForSeconds((order) * kComicShowTime);
        }
        else
        {
            yield return new WaitForSeconds(order * kComicShowTime);
        }


        current.SetActive(true);
        last.SetActive(false);

        // Only the coroutine for the final panel (order 3 with four panels) marks the comic as
        // finished.
        if (order == comicList.Count - 1)
        {
            GameDataMng.UserInfo.finishComic = true;
            UserInfoUtil.Save(()=> {
                StartCoroutine(ToStateHomePage());
            });
        }
    }

    IEnumerator ToStateHomePage()
    {
        yield return new WaitForSeconds(kComicShowTime);
        UIStateManager.share.ToStateLoading();
    }

}

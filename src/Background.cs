/*
 * Drives a background panel's sprites. On start it shifts each listed object by its paired offset
 * through GenericHelper.IpadMove, hides the sprite mask, and records where the cloud sprite starts
 * and ends. SetBackGround loads the selected role's background texture from Resources onto the
 * panel, and OnChangeBackGround fades the panel out and back in. PlayForwardCloud and
 * PlayReverseCloud tween the cloud between the two recorded positions, so they need Start to have
 * run first. Awake publishes the instance through the static share field.
 */
using UnityEngine;
using System.Collections;

public class Background : MonoBehaviour
{
    public GameObject[] ipadMoveObjs;
    public Vector3[] ipadVec3s;
    /// <summary>
    /// Set in Awake; if several instances exist, the one that woke last is the one kept.
    /// </summary>
    public static Background share = null;
    public GameObject commomSprite = null;
    public GameObject spriteMask = null;

    /// <summary>
    /// Falls back to this GameObject in Start, so SetBackGround and OnChangeBackGround need Start
    /// to have run.
    /// </summary>
    private GameObject bgObj;
    public GameObject homePageSprite;
    public GameObject cloudSprite;
    public GameObject happyTimeSprite;
    public GameObject fx_StarJump;

    //offset
    public float yMovePos;
    private Vector3 fromCloudPos;
    private Vector3 toCloudPos;

    private void Awake()
    {
        share = this;
    }

    // Use this for initialization
    private void Start()
    {
        if (bgObj == null)
        {
            bgObj = gameObject;
        }

        bgObj.SetActive(true);

        if (ipadMoveObjs.Length > 0)
        {
            for (int i = 0; i < ipadMoveObjs.Length; i++)
            {
                // ipadVec3s is read with the same index, so it must be at least as long as
                // ipadMoveObjs.
                GenericHelper.IpadMove(ipadMoveObjs[i], ipadVec3s[i]);
            }
        }

        spriteMask.SetActive(false);

        fromCloudPos = cloudSprite.transform.localPosition;
        // Example: a cloud at local (0, 100, 5) with yMovePos 30 gets a target of (0, 70, 0),
        // since z is forced to 0.
        toCloudPos = new Vector3(cloudSprite.transform.localPosition.x, cloudSprite.transform.localPosition.y - yMovePos, 0f);
    }

    //显示相应背景图片  mtexture
    public void SetBackGround()
    {
        foreach (var element in GameDataMng.UserInfo.userRoles)
        {
            if (element.Key == GameRuntimeData.currentSelectPeople)
            {
                string bgName = element.Value.GetRoleBackground();

                    // If the resource is missing or is not a Texture, the as-cast yields null and
                    // null is assigned.
                    var bgTexture = Resources.Load(bgName) as Texture;
                    bgObj.GetComponent<UITexture>().mainTexture = bgTexture;

                break;
            }
        }
    }

    public IEnumerator OnChangeBackGround()
    {
        float time = 0.5f;

        TweenAlpha.Begin(bgObj, time, 0f);

        // The fade back to 1 begins 0.2 s in, before the 0.5 s fade-out has finished.
        yield return new WaitForSeconds(0.2f);

        TweenAlpha.Begin(bgObj, time, 1f);
    }

    public void SetHomePageSprite(bool isShow = true)
    {
        commomSprite.SetActive(isShow);
        homePageSprite.SetActive(isShow);
        cloudSprite.SetActive(isShow);
        // The mask is enabled whatever isShow is, after the current frame ends, through a
        // coroutine on this component.
        StartCoroutine(pTween.WaitUntilEndOfFrame(SetSpriteMaskActive));
    }

    private void SetSpriteMaskActive()
    {
        spriteMask.SetActive(true);
    }

    public void PlayForwardCloud()
    {
        cloudSprite.SetActive(true);
        fx_StarJump.SetActive(true);
        TweenPosition.Begin(cloudSprite, 0.4f, toCloudPos);
    }

    public void PlayReverseCloud()
    {
        cloudSprite.SetActive(true);
        fx_StarJump.SetActive(false);
        TweenPosition.Begin(cloudSprite, 0.4f, fromCloudPos);
    }
}

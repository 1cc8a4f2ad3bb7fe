/*
 * Loading screen. Start caps the frame rate at 60, hides the tip and runs PreLoad, which starts
 * the next scene load through SceneManager.Share with activation held back. SetProgress adds 0.01
 * per frame to the displayed value, updates the slider and percent label, and spins three layers.
 * The scene may activate only once the displayed value reaches 1.0, so loading always shows at
 * least 100 steps whatever the real load speed. OnEnable gives each layer a random start angle.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PreLoading : MonoBehaviour
{
    public RectTransform layerBuilding;
    public RectTransform layerPlane;
    public RectTransform layerCloud;
    public Slider mSlider;
    public Text progressNumber;
	public Text tipText;

    AsyncOperation async;

	public float buildingRate = 2f;
	public float planeRate = 3f;
	public float cloudRate = 5f;
    private float progressValue;

    private void Start()
    {
        Application.targetFrameRate = 60;

		tipText.gameObject.SetActive (false);
        StartCoroutine(PreLoad());
    }

    private void OnEnable()
    {
        SetLayerRate(layerBuilding, UnityEngine.Random.Range(0f, 360f));
        SetLayerRate(layerPlane, UnityEngine.Random.Range(0f, 360f));
        SetLayerRate(layerCloud, UnityEngine.Random.Range(0f, 360f));
    }

    private IEnumerator PreLoad()
    {
        async = SceneManager.Share.GotoNextSceneFromPreLoading();
        async.allowSceneActivation = false;

        // While activation is held back, progress stops at 0.9; this first loop only follows the
        // real progress and reads it again on each pass.
        if (async.progress < 0.9f)
        {
            while (progressValue < async.progress)
            {
                SetProgress();
                yield return new WaitForEndOfFrame();
            }
        }

        // Fills the rest at 0.01 per frame; at 60 fps a full bar from 0 takes about 100 frames,
        // roughly 1.7 s.
        while (progressValue < 1.0f)
        {
            SetProgress();
            yield return new WaitForEndOfFrame();
        }

        async.allowSceneActivation = true;
    }

    private void SetProgress()
    {
		progressValue += 0.01f;
        if (mSlider)
        {
            mSlider.value = progressValue;
        }

        // Example: 0.5 shows "50%"; Min keeps the label at 100 if float sums overshoot 1.
        progressNumber.text = Mathf.Min(100, progressValue * 100).ToString("F0") + "%";

        SetLayerRate(layerBuilding, buildingRate);
        SetLayerRate(layerPlane, planeRate);
        SetLayerRate(layerCloud, cloudRate);
    }

    private void SetLayerRate(RectTransform rt, float rate)
    {
        if (rt)
        {
            // Turns the layer by rate degrees about z on every call, which is once per progress
            // step.
            rt.Rotate(0f, 0f, rate);
        }
    }

	void SetTip()
	{  
		int length = GameDataMng.GameInfo.tips.Count;
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Count - 1.
		int randomIndex = UnityEngine.Random.Range(0,length);

		tipText.text =  GameDataMng.GameInfo.tips[randomIndex].tip;
	}
}

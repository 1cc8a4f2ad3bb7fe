/*
 * Shows the "Panel - Temp" loading panel found under a given parent. create makes a holder
 * GameObject that carries this component, shows the panel at full alpha and caches its slider.
 * setProgress moves the slider, and DestoryMe hides the panel and destroys the holder.
 */
using UnityEngine;

public class UITempLoading : MonoBehaviour
{
	public GameObject root;
	private UISlider sliderLoading;
	
	public static UITempLoading create(GameObject parent)
	{
		GameObject go = new GameObject ();
	    go.name = "TempLoading";
	    UITempLoading ptr = go.AddComponent<UITempLoading>();
		
		ptr.root = GenericHelper.FindChildByName (parent, "Panel - Temp", true);
		ptr.root.SetActive (true);
		ptr.root.GetComponent<UIPanel>().alpha = 1.0f;
		
		GameObject pfSlider = GenericHelper.FindChildByName(ptr.root, "Slider", true);
        ptr.sliderLoading = pfSlider.GetComponent<UISlider>();
		
		return ptr;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
    public void setProgress(float progressValue)
    {
        // NGUI slider values run from 0 to 1.
        sliderLoading.value = progressValue;
    }

    public void DestoryMe()
    {
        root.SetActive(false);
        // Only the holder object is destroyed; the panel stays in the hierarchy, inactive, where a
        // later create call can find it again.
        Destroy(this.gameObject);
    }
}

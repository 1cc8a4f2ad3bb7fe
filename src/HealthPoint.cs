/*
 * Switches one health point between its lit icon and its normal icon. The shown state is tracked,
 * so a call that asks for the current state is skipped.
 */
using UnityEngine;

public class HealthPoint : MonoBehaviour
{

    public GameObject showedIcon;
    public GameObject hidedIcon;

    /// <summary>
    /// Starts false, so the ShowIcon call in Start always activates the lit icon.
    /// </summary>
    private bool isShowed = false;
	// Use this for initialization
	void Start()
	{
	    ShowIcon();
	}

    // 显示点亮图标
    public void ShowIcon()
    {
        if (isShowed) return;
        SetIcon(true);
    }

    // 隐藏点亮图标 改为正常图标
    public void HideIcon()
    {
        if (!isShowed) return;
        SetIcon(false);
    }

    /// <summary>
    /// The two icons are always set to opposite states.
    /// </summary>
    private void SetIcon(bool value)
    {
        showedIcon.SetActive(value);
        hidedIcon.SetActive(!value);
        isShowed = value;
    }
}

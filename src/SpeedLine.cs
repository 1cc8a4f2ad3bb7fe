using UnityEngine;

/// <summary>
/// Speed-line screen effect: showLine turns its children on or off. Made on first use when the scene
/// has none.
/// </summary>
public class SpeedLine : MonoBehaviour
{
    private static SpeedLine s_instance;

    public static SpeedLine instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("SpeedLine").AddComponent<SpeedLine>();
            }
            return s_instance;
        }
    }

    public bool showLine
    {
        set
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(value);
            }
        }
    }

    void Awake()
    {
        s_instance = this;
    }
}

using UnityEngine;

/// <summary>
/// The run's swipe source: the arrow keys, read each frame, become swipes for OnSwipe while
/// AcceptInput is on. Made on first use when the scene has none.
/// </summary>
public class ShooterInput : MonoBehaviour
{
    public delegate void SendSwipeDelegate(SwipeDir dir);

    public event SendSwipeDelegate OnSwipe;

    public bool AcceptInput;

    private static ShooterInput instance;

    public static ShooterInput Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ShooterInput").AddComponent<ShooterInput>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        SwipeDir dir = SwipeDir.None;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            dir = SwipeDir.Left;
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            dir = SwipeDir.Right;
        else if (Input.GetKeyDown(KeyCode.UpArrow))
            dir = SwipeDir.Up;
        else if (Input.GetKeyDown(KeyCode.DownArrow))
            dir = SwipeDir.Down;

        if (dir != SwipeDir.None && AcceptInput && OnSwipe != null)
        {
            OnSwipe(dir);
        }
    }
}

using UnityEngine;

/// <summary>
/// Laser impact spark; it hides itself once no hit has renewed spawnTime for a moment.
/// </summary>
public class Spark : MonoBehaviour
{
    private const float kLiveTime = 0.1f;

    public GameObject go { get; private set; }
    public Transform tf { get; private set; }
    public float spawnTime;

    void Awake()
    {
        go = gameObject;
        tf = transform;
    }

    void Update()
    {
        if (Time.time > spawnTime + kLiveTime)
        {
            go.SetActive(false);
        }
    }
}

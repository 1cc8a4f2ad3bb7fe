using UnityEngine;

/// <summary>
/// Base pickup, the counterpart of Barrier: it starts Inactived with its model and collect box
/// hidden, shows them once the player is within displayDistance (Idle), and while Idle follows the
/// player when the magnet skill is on. The player touching the collect box collects it, through
/// CustomCollect. Subclasses call InitDrop from Start and override the Custom* steps.
/// </summary>
public class Drop : MonoBehaviour
{
    private const float kMagnetSpeed = 30f;

    public GameObject m_model;
    public GameObject m_collectBox;
    public bool calculateBezier;

    [HideInInspector] public DropData dropData;
    [HideInInspector] public float bezierLength;
    [HideInInspector] public float bezierDistance;

    protected DropState d_state;
    protected bool d_magneted;

    protected void InitDrop()
    {
        if (m_model != null)
        {
            m_model.SetActive(false);
        }
        m_collectBox.SetActive(false);

        // Added to any listener already there (a Hostage listens to the drop it carries).
        TriggerBox box = m_collectBox.GetComponent<TriggerBox>();
        if (box != null)
        {
            box.triggerSignals += OnCollectTrigger;
        }

        d_state = DropState.Inactived;
    }

    void Update()
    {
        GameObject player = ShootManager.instance.playerGameObject;
        Vector3 toward_drop = transform.position - player.transform.position;

        switch (d_state)
        {
            case DropState.Inactived:
                CustomInactive(toward_drop);
                break;

            case DropState.Idle:
                CustomIdle(toward_drop);
                if (d_magneted || PlayerSkill.Share.d_hasMagnet)
                {
                    CustomMagnet(player);
                }
                break;
        }
    }

    private void OnCollectTrigger(string tagName, GameObject other)
    {
        if (tagName == "CollectBox" && other.tag == "Player")
        {
            CustomCollect(other);
        }
    }

    protected virtual void CustomInactive(Vector3 toward_drop)
    {
        if (toward_drop.magnitude < dropData.displayDistance && ShootManager.instance.IsRunning())
        {
            m_collectBox.SetActive(true);
            if (m_model != null)
            {
                m_model.SetActive(true);
            }
            d_state = DropState.Idle;
        }
    }

    protected virtual void CustomIdle(Vector3 toward_drop)
    {
    }

    /// <summary>
    /// Once caught by the magnet the drop keeps flying to the player until it is collected.
    /// </summary>
    protected virtual void CustomMagnet(GameObject go)
    {
        d_magneted = true;
        transform.position = Vector3.MoveTowards(transform.position, go.transform.position, kMagnetSpeed * Time.deltaTime);
    }

    protected virtual void CustomCollect(GameObject go)
    {
    }

    protected virtual void CustomVehicle(GameObject go)
    {
    }
}

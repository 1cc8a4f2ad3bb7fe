using UnityEngine;

/// <summary>
/// Trigger collider that reports who enters and leaves, with its own tag, to whoever listens.
/// </summary>
public class TriggerBox : MonoBehaviour
{
    public delegate void VoidDelegate(string tagName, GameObject other);

    public VoidDelegate triggerSignals;
    public VoidDelegate ExitSignals;

    void OnTriggerEnter(Collider other)
    {
        if (triggerSignals != null)
        {
            triggerSignals(gameObject.tag, other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (ExitSignals != null)
        {
            ExitSignals(gameObject.tag, other.gameObject);
        }
    }
}

using System;
using UnityEngine;

/// <summary>
/// Per-enemy behaviour: Apply once on activation, Execute each active frame, Dispose when stopped.
/// </summary>
[Serializable]
public abstract class IEnemyAction : MonoBehaviour {
    public abstract void Apply(Barrier barrier);
    public abstract void Execute(Barrier barrier);
    public abstract void Dispose();
    /// <summary>
    /// if true, this action need to check player attack field
    /// </summary>
    /// <returns></returns>
	public abstract bool IsPassiveTriggerAttack();
}

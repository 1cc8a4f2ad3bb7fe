/*
 * An enemy action that does nothing: each call is empty, and it reports that no passive attack
 * check is needed.
 */
using System;
using UnityEngine;

[Serializable]
public class RestingAction : IEnemyAction {

    public override void Apply(Barrier barrier)
    {
    }

    public override void Execute(Barrier barrier)
    {
    }

    public override void Dispose()
    {
    }

    public override bool IsPassiveTriggerAttack()
    {
        return false;
    }
}

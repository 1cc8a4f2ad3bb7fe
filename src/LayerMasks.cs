using UnityEngine;

/// <summary>
/// Named layers: Value is the layer index, Mask its bit.
/// </summary>
public static class LayerMasks
{
    public class LayerDef
    {
        public readonly int Value;
        public readonly int Mask;

        public LayerDef(string name)
        {
            Value = LayerMask.NameToLayer(name);
            Mask = 1 << Value;
        }
    }

    public static readonly LayerDef LGround = new LayerDef("Ground");
    public static readonly LayerDef LRayHit = new LayerDef("Rayhit");
    public static readonly LayerDef LRMB = new LayerDef("RMB");
}

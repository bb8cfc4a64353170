/*
 * Segment that interpolates linearly from StartValue to _EndValue; ValueTransformer sets
 * StartValue to chain segments and uses _Size as this segment's share of the input.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Miscellaneous/Transformers/Linear Transformer")]
public class LinearTransformer : ITransformer
{
    [TransformerField]
    public uint _Size;

    [TransformerField]
    public float _EndValue = 0;

    private float startValue = 0;

    public event ValueTransformer.TransformerCallback OnSizeChanged;

    public uint Size { get { return this._Size; } }
    public float StartValue { get { return this.startValue; } set { this.startValue = value; } }
    public float EndValue { get { return this._EndValue; } }

    public float Transform(float t)
    {
        if (t < 0 || t > 1)
        {
            throw new ArgumentOutOfRangeException("t", "Has to be inside the range [0, 1].");
        }
        // With StartValue 2, EndValue 6 and t 0.25, the result is 2 + 4 × 0.25 = 3.
        return StartValue + (EndValue - StartValue) * t;
    }
}

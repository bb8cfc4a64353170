using System;

/// <summary>
/// Marks the fields and properties of a transformer (see <see cref="ITransformer"/>) that are exposed for editing.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class TransformerFieldAttribute : Attribute
{
}

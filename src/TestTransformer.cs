/*
 * ScriptableObject asset holding a single integer field.
 */
using UnityEngine;

[AddComponentMenu("Miscellaneous/Transformers/Test Transformer")]
public class TestTransformer : ScriptableObject
{
	public int hej;
}

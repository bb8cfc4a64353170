/*
 * Attaches a ValueTransformer to a scene object; by default it holds one linear segment.
 */
using UnityEngine;

[AddComponentMenu("Miscellaneous/Value Transformer")]
public class UnityValueTransformer : MonoBehaviour
{ 
    public ValueTransformer ValueTransformer = new ValueTransformer();
}

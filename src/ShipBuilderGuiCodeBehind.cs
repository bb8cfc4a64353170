/*
 * Declares an empty sealed internal class with no members or behavior.
 */
using UnityEditor;
using UnityEngine;

internal sealed class ShipBuilderGuiCodeBehind
{
}

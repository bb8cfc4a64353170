/*
 * Common ScriptableObject base for screen layout assets, such as those GUISMock previews.
 */
using UnityEngine;

public class GUISBase : ScriptableObject
{
    public GUISBase()
    {
    }

}

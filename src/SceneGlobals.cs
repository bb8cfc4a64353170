/*
 * Calls Utility.EnsureOneInstance for this type whenever an instance wakes.
 */
using UnityEngine;

public class SceneGlobals : MonoBehaviour
{
    void Awake() {
        Utility.EnsureOneInstance<SceneGlobals>();
    }
}

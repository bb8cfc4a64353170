/*
 * Runs the shared input dispatch once per frame, after every Update call.
 */
using UnityEngine;

public class InputManagerComponent : MonoBehaviour
{
    private void Awake()
    {
        Utility.EnsureOneInstance<InputManagerComponent>();
    }



    private void LateUpdate()
    {
        TalviRa.InputManager.HandleInput();
    }
}

/*
 * On Awake only, builds a rotation-only matrix from the object's current rotation and passes it to
 * its material as rotMatrix.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Rendering/Rotation Matrix Feed")]
public class SendRotationMatrix : MonoBehaviour
{
    void Awake()
    {
        SendMatrix();
    }

    private void SendMatrix()
    {
        var m = Matrix4x4.TRS(Vector3.zero, transform.rotation, Vector3.one);
        renderer.material.SetMatrix("rotMatrix", m);
    }
}

/*
 * Holds the cosine and sine of an angle in radians and turns x-y coordinates into a frame rotated
 * by that angle and back again, leaving z unchanged.
 */
using UnityEngine;

public struct RotationMatrix
{
    public RotationMatrix(float rotation)
    {
        a = Mathf.Cos(rotation);
        b = -Mathf.Sin(rotation);
        c = -b;
        d = a;
    }



    /// <summary>
    /// For a quarter turn (pi/2) this maps (1, 0) to (0, -1), and FromRotatedCoordinates maps it
    /// back.
    /// </summary>
    public Vector3 ToRotatedCoordinates(Vector3 v)
    {
        return new Vector3(
            v.x * a + v.y * c,
            v.x * b + v.y * d,
            v.z);
    }

    public Vector3 FromRotatedCoordinates(Vector3 v)
    {
        return new Vector3(
            v.x * d + v.y * -c,
            v.x * -b + v.y * a,
            v.z);
    }



    private float a;
    private float b;
    private float c;
    private float d;
}

/*
 * Gives the angle between two vectors, negative when their cross product points downward, flipped
 * again by Invert.
 */
using UnityEngine;

public static class MyMath
{
    public static float GetAngle(Vector3 from, Vector3 to,bool Invert = false)
    {
        float angle = Vector3.Angle(from, to);
        angle *= Vector3.Dot(Vector3.up, Vector3.Cross(from, to)) < 0 ? -1 : 1;
        return Invert ? -angle : angle;
    }
}

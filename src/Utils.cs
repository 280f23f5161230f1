using UnityEngine;

public static class Utils
{
    // точка квадратичной кривой Безье p0-p1-p2 при t от 0 до 1
    public static Vector3 GetBezier2Point(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float u = 1f - t;
        return u * u * p0 + 2f * u * t * p1 + t * t * p2;
    }
}

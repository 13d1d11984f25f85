/*
 * Gives the distance from p to the infinite line through from and to: the cross product's
 * magnitude, a parallelogram area, divided by the base length.
 */
using UnityEngine;

public static class LCVRMath {
    private static float calcDistancePointAndLine(Vector3 p, Vector3 from, Vector3 to) {
        var d = to - from;
        var v = p - from;
        var s = Vector3.Cross(d, v).magnitude;
        return s / d.magnitude;
    }
    public static float CalcDistancePointAndLine(Vector3 p, Vector3 from, Vector3 to) {
        return calcDistancePointAndLine(p, from, to);
    }
}

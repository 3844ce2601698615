/*
 * Evaluates one coordinate of a uniform Catmull-Rom curve segment running from p1 to p2.
 */
using UnityEngine;

public static class Splines {

    public static float Catmullrom(float x, float p0, float p1, float p2, float p3) {
        
        // x is not clamped. At x=0 only 2*p1 survives, giving p1. At x=1 the p0, p1 and p3 terms
        // cancel, leaving 0.5*2*p2, which is p2.
        return 0.5f*(
            2.0f*p1 +
            (-p0 + p2)*x +
            (2.0f*p0 - 5.0f*p1 + 4.0f*p2 - p3)*x*x +
            (-p0 +3.0f*p1 - 3.0f*p2 + p3)*x*x*x
            );
    }
}

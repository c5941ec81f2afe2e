/*
 * Quadratic Bezier helpers that give position and derivative from a start, an end and one control
 * point. GizmoDraw shows the control legs, a 20-segment curve and the velocity at t.
 */
using UnityEngine;

public static class QuadBez
{
    public static Vector3 Interp(Vector3 st, Vector3 en, Vector3 ctrl, float t)
    {
        float invT = 1 - t;

        return invT * invT * st + 2 * invT * t * ctrl + t * t * en;
    }

    public static Vector3 Velocity(Vector3 st, Vector3 en, Vector3 ctrl, float t)
    {
        // This is the derivative of Interp in t: at t=0 it equals 2(ctrl−st), and at t=1 it equals
        // 2(en−ctrl).
        return (2 * st - 4 * ctrl + 2 * en) * t + 2 * ctrl - 2 * st;
    }

    public static void GizmoDraw(Vector3 st, Vector3 en, Vector3 ctrl, float t)
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl);
        Gizmos.DrawLine(ctrl, en);

        Gizmos.color = Color.white;

        Vector3 oldP = st;

        for (int i = 1; i <= 20; ++i)
        {
            float iT = i / 20f;

            Vector3 nextP = Interp(st, en, ctrl, iT);

            Gizmos.DrawLine(nextP, oldP);
            oldP = nextP;
        }

        Gizmos.color = Color.blue;

        Vector3 p = Interp(st, en, ctrl, t);

        Gizmos.DrawLine(p, p + Velocity(st, en, ctrl, t));
    }
}

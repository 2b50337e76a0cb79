// Geometry for the legacy piece analysers (AnalyseLetters, AnalyseShapes): distances in mm, the
// middle of a base, the angles theta and alpha (as the new pipeline's DetectionUtility computes
// them) and a point-in-triangle test.
using UnityEngine;
using Selbenix.M_Detection.Core;

public class Maths
{
    public float getDist(Vector2 _ptA, Vector2 _ptB)
    {
        return Vector2.Distance(_ptA, _ptB);
    }

    public Vector2 Center(Vector2 _ptA, Vector2 _ptB)
    {
        return DetectionUtility.getCenter(_ptA, _ptB);
    }

    /// <summary>
    /// Angle in degrees, in [0, 180), from center->ptB to center->ptC.
    /// </summary>
    public float getTheta(Vector2 _center, Vector2 _ptB, Vector2 _ptC)
    {
        return DetectionUtility.getTheta(_center, _ptB, _ptC);
    }

    /// <summary>
    /// Direction in degrees from the middle of AB towards B, or towards A when C lies below the
    /// line AB. The center is that middle.
    /// </summary>
    public float getAlpha(Vector2 _center, Vector2 _ptB, Vector2 _ptA, Vector2 _ptC)
    {
        return DetectionUtility.getAlpha(_ptA, _ptB, _ptC);
    }

    /// <summary>
    /// True when p is inside triangle abc or on its edge.
    /// </summary>
    public bool PointInTriangle(Vector2 _p, Vector2 _a, Vector2 _b, Vector2 _c)
    {
        float d1 = (_p.x - _b.x) * (_a.y - _b.y) - (_a.x - _b.x) * (_p.y - _b.y);
        float d2 = (_p.x - _c.x) * (_b.y - _c.y) - (_b.x - _c.x) * (_p.y - _c.y);
        float d3 = (_p.x - _a.x) * (_c.y - _a.y) - (_c.x - _a.x) * (_p.y - _a.y);
        bool hasNegative = d1 < 0 || d2 < 0 || d3 < 0;
        bool hasPositive = d1 > 0 || d2 > 0 || d3 > 0;
        return !(hasNegative && hasPositive);
    }
}

/*
 * Builds an ellipse with radii Size.x and Size.y. Its point count grows with the square root of
 * width plus height.
 */
using UnityEngine;

public class CircleLine : FigureLine {
    
    public override Vector2 Size {
        get { return base.Size; }
        set { base.Size = value; CalculatePoints(); }
    }

    private void InitPoints()  {
        // For example, Size (8,8) gives sqrt(16) + 20 = 24 points.
        int pointsCount = (int)Mathf.Sqrt(Size.x + Size.y) + 20;
        Points = new Vector2[pointsCount];
    }
    
    protected override Vector2 GetAnchorDirection (FigureLine.AnchorPosition position) {
        // Normalized so diagonal anchors, such as (0.707, 0.707) scaled by Size, fall on the
        // ellipse rather than the bounding box corner.
        return base.GetAnchorDirection (position).normalized;
    }

    private void CalculatePoints() { 
        InitPoints();
        // The step divides 360° by Length - 1, so the last point lands back on the first and
        // closes the outline.
        float step = (360f/(Points.Length-1))*Mathf.Deg2Rad;
        float angle = 0;
        for(int i = 0; i < Points.Length; i++) {
            Points[i] = new Vector2(Size.x*Mathf.Cos(angle), Size.y*Mathf.Sin(angle));
            angle += step;
        }
    }
}

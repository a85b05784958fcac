/*
 * Builds a rectangle from four corners at ±Size around the origin, listed clockwise from top-left.
 * The corners are rebuilt on every Size assignment, so a Size (2,1) rectangle spans 4 by 2.
 */
using UnityEngine;

public class SquareLine : FigureLine {
    
    public override Vector2 Size {
        get { return base.Size; }
        set { base.Size = value; CalculatePoints(); }
    }

    private void InitPoints()  {
        Points = new Vector2[4];
    }

    private void CalculatePoints() {
        // The array is allocated only when its length is not 4, and later resizes reuse it.
        if(Points.Length != 4) {
            InitPoints();
        }
        Points[0] = new Vector2(-Size.x, Size.y);
        Points[1] = new Vector2(Size.x, Size.y);
        Points[2] = new Vector2(Size.x, -Size.y);
        Points[3] = new Vector2(-Size.x, -Size.y);
    }
}

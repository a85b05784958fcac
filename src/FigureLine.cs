/*
 * Describes a closed figure by Position and a per-axis half extent, Size, and offers eight compass
 * anchor points on its outline. GetAnchorPosition scales a unit direction by Size and adds it to
 * Position. For example, Position (0,0,0) with Size (3,2) puts TopRight at (3,2,0) and Left at
 * (-3,0,0). Subclasses can reshape the direction, as CircleLine normalizes it.
 */
using UnityEngine;

public class FigureLine : VectorLine {
	public enum AnchorPosition {Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left, TopLeft};
    
    public virtual Vector2 Size {
        get; set;
    }   
    
    public virtual Vector3 Top {
        // One half extent above Position, the top edge's midpoint.
        get { return Position + Vector3.up*Size.y; }
    }
    
    public virtual Vector3 GetAnchorPosition(AnchorPosition position) {
        Vector2 dir = GetAnchorDirection(position);
        return Position + new Vector3(dir.x*Size.x, dir.y*Size.y, 0);
    }
    
    protected virtual Vector2 GetAnchorDirection(AnchorPosition position) {
        // Diagonals are (±1,±1) here. An unlisted value yields zero, which is Position itself.
        Vector2 direction = Vector2.zero;
        switch(position) {
            case AnchorPosition.Top:
                direction.y = 1; 
                break;
            case AnchorPosition.TopRight:
                direction.x = 1; direction.y = 1; 
                break;
            case AnchorPosition.Right:
                direction.x = 1;
                break;
            case AnchorPosition.BottomRight:
                direction.y = -1; direction.x = 1; 
                break;
            case AnchorPosition.Bottom:
                direction.y = -1;
                break;
            case AnchorPosition.BottomLeft:
                direction.x = -1; direction.y = -1; 
                break;
            case AnchorPosition.Left:
                direction.x = -1; 
                break;
            case AnchorPosition.TopLeft:
                direction.y = 1; direction.x = -1; 
                break;
        }
		return direction;
	}
}

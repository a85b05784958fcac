using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lines.
/// </summary>
public static class Lines
{
    public static int straightCount = 0;
    public static int curveCount = 0;

	/// <summary>
	/// Creates the curve.
	/// </summary>
	/// <returns>
	/// The curve.
	/// </returns>
	/// <param name='start'>
	/// Start.
	/// </param>
	/// <param name='control'>
	/// Control.
	/// </param>
	/// <param name='destination'>
	/// Destination.
	/// </param>
	public static List<Vector2> CreateCurve(Vector2 start, Vector2 control, Vector2 destination, float density, bool mode)
    {
        bool cut = false;

		// Zero density returns a straight segment from start to control, and destination is not
		// used.
		if (density == 0)
        {
            straightCount++;
            return new List<Vector2> { start, control };
        }
        else
        {
            curveCount++;
        }

		float t = 0.0f;
        float tp = 0.0f;
        float ti = 1.0f;
        float tpi = 1.0f;
        // This is the step in t. Densities under 0.9 use 0.5, giving samples at t = 0 and 0.5.
        // Density 4 samples t = 0, 0.25, 0.5 and 0.75, and the loop never reaches t = 1 itself.
        float inc = 1.0f / density;    
	    
	    if (density < 0.9f)
        {
            inc = 0.5f;
        }

        float x, y;
        List<Vector2> pts = new List<Vector2>();
    	
	    // This is a squared threshold, 15% of the squared start-to-control distance, or about 0.39
	    // of the plain distance. Example: start (0, 0) and control (10, 0) give 15, meaning points
	    // more than about 3.87 away.
	    float tmpDistance = ((control - start).sqrMagnitude * 0.15f);

	    while (t < 1.0f) 
        {
			ti = 1.0f - t;
		    tp = t * t;
	        tpi = ti * ti;

	        // This is the quadratic Bézier (1-t)² start + 2t(1-t) control + t² destination.
	        x  = tpi * start.x;
	        x += (2 * t * ti) * control.x;
	        x += tp * destination.x;

	        y  = tpi * start.y;
	        y += (2 * t * ti) * control.y;
	        y += tp * destination.y;

	        pts.Add(new Vector2(x, y));
        
	   	    t += inc;
        
		    // The check runs only until the first sample passes the threshold. With mode set, the
		    // curve stops there and keeps that sample. Otherwise everything so far is discarded
		    // once and sampling continues.
		    if (!cut)
            {
                if ((pts[pts.Count - 1] - start).sqrMagnitude > tmpDistance)
                {
                    // If true then the curve is a cresent
                    // so we need to break and add the extra
                    // point.
                    if (mode)
                    {
                        break;
                    }
                    else
                    {
                        // If it is not a cresent then we
                        // discard the rest of the points
                        // because we do not need them.
                        pts.Clear();
                        cut = true;
                    }
                }
            }
        }
        
        return pts;
    }
}

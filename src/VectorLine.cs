using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vector line for GL drawing.
/// </summary>
public class VectorLine
{
    protected int index;
	protected int drawLimit;

	protected Vector2[] points;
    protected Color lineColor = Color.red;

    protected readonly int bufferSize = 1;

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorLine"/> class.
    /// </summary>
    public VectorLine()
    {
        IsDrawn = true;
        // The Points setter makes the placeholder slot drawable, and DrawLimit = 0 then excludes
        // it, so the first AddPoint cuts it away. Points must be set before DrawLimit, because
        // that setter reads Points.Length.
        Points = new Vector2[bufferSize];
		DrawLimit = 0;
		Position = Vector3.zero;
    }

    public Vector3 Position
    {
		get;
		set;
    }
    /// <summary>
    /// Gets or sets the value to determine wether to show or hide this instance.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is drawn; otherwise, <c>false</c>.
    /// </value>
    public bool IsDrawn
    {
        get;
        set;
    }
    
	/// <summary>
	/// Gets or sets a value indicating whether this instance is deleted.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsDeleted
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance has its line sectioned.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is sectioned; otherwise, <c>false</c>.
	/// </value>
	public bool IsSectioned
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is closed.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is closed; otherwise, <c>false</c>.
	/// </value>
    public bool IsClosed
    {
        get;
        set;
    }

	public bool IsFinished
	{
		get;
		set;
	}

    /// <summary>
    /// Gets or sets the color of the line.
    /// </summary>
    /// <value>
    /// The color of the line.
    /// </value>
	public Color LineColor
    {
        get
        {
            return lineColor;
        }

        set
        {
            lineColor = value;
        }
    }

    /// <summary>
    /// Gets or sets the points.
    /// </summary>
    /// <value>
    /// The points.
    /// </value>
	public Vector2[] Points
    {
        get
        {
            return points;
        }

        set
        {
            points = value;
			// Assigning an array makes all of it drawable.
			drawLimit = points.Length;
        }
    }

	/// <summary>
	/// Gets or sets the draw limit.
	/// </summary>
	/// <value>
	/// The draw limit.
	/// </value>
	public int DrawLimit
	{
		get
		{
			return drawLimit;
		}

		set
		{
			drawLimit = Mathf.Clamp(value, 0, Points.Length);
		}
	}

	/// <summary>
	/// Adds a point.
	/// </summary>
	/// <param name="point">Point.</param>
	public void AddPoint(Vector2 point)
    {
    	// Points beyond the draw limit are dropped first, so the new point follows the last drawn
    	// one. Example: with length 5 and drawLimit 3, the array is resized to 3 and then 4, index
    	// 3 is written, and drawLimit becomes 4.
    	if(drawLimit < Points.Length)
    	{
    		CutToLimit();
    	}
    	
    	// The array grows by bufferSize (1), so every call allocates and copies the whole array.
    	ResizeArray(bufferSize);
    	Points[Points.Length - 1] = point;
    	drawLimit++;
    }

	/// <summary>
	/// Adds the points.
	/// </summary>
	/// <param name='pts'>
	/// Points.
	/// </param>
	public void AddPoints(List<Vector2> pts)
	{
		// Writes start at drawLimit and overwrite any points kept past it. Growing by pts.Count is
		// always enough, because drawLimit never exceeds Points.Length. Example: with length 4,
		// drawLimit 2 and 3 points, the array is resized to 7, slots 2 to 4 are filled, drawLimit
		// becomes 5, and slots 5 and 6 stay beyond the limit.
		index = drawLimit;
		if (index + pts.Count > Points.Length)
		{
			ResizeArray(pts.Count);
		}

		pts.CopyTo(Points, index);
        index += pts.Count;
		drawLimit = index;
	}

	/// <summary>
	/// Cut the line to whatever the draw limit is set to.
	/// </summary>
	protected virtual void CutToLimit()
	{
        if (Points != null)
        {
			// This truncates the array to drawLimit, and the later points are lost.
			Array.Resize(ref points, drawLimit);
        }
	}

	/// <summary>
	/// Resizes the array.
	/// </summary>
	/// <param name='size'>
	/// Size.
	/// </param>
    protected void ResizeArray(int size)
    {
        Array.Resize(ref points, Points.Length + size);
    }
}

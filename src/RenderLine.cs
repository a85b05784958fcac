using System.Collections.Generic;
using UnityEngine;

// Draws the vector lines: each frame every registered line that is drawn and not deleted becomes part of this object's mesh,
// its points up to its draw limit, moved by its position, in its colour (a closed line goes back to its first point),
// each point joined to the next by a segment of the mesh's line indices.
// lineLengths tells how many of the mesh's vertices each drawn line has.
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class RenderLine : MonoBehaviour
{
	private static RenderLine instance;
	private List<VectorLine> lines = new List<VectorLine>();

	public List<int> lineLengths = new List<int>();

	public static RenderLine Instance
	{
		get
		{
			// Covers use before this object's Awake has run. It gives null when the scene has no
			// RenderLine.
			if (instance == null) {
				instance = FindObjectOfType(typeof(RenderLine)) as RenderLine;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void RegisterLine(VectorLine line)
	{
		// A line is kept once at most, so it is never drawn twice.
		if (line != null && !lines.Contains(line)) {
			lines.Add(line);
		}
	}

	public void RemoveLine(VectorLine line)
	{
		lines.Remove(line);
	}

	/// <summary>
	/// Running in LateUpdate means line changes made in this frame's Update calls are shown.
	/// </summary>
	void LateUpdate()
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Color> colors = new List<Color>();
		List<int> indices = new List<int>();
		lineLengths.Clear();
		foreach (VectorLine line in lines) {
			if (!line.IsDrawn || line.IsDeleted || line.DrawLimit == 0) {
				continue;
			}
			// A closed line repeats its first point. DrawLimit 4, closed, gives 5 vertices and 4
			// segments.
			int count = line.DrawLimit + (line.IsClosed ? 1 : 0);
			for (int i = 0; i < count; i++) {
				Vector2 point = line.Points[i % line.DrawLimit];
				vertices.Add(new Vector3(point.x + line.Position.x, point.y + line.Position.y, 0));
				colors.Add(line.LineColor);
				// The first vertex of each line has no segment, so no line is joined to the
				// previous one.
				if (i > 0) {
					indices.Add(vertices.Count - 2);
					indices.Add(vertices.Count - 1);
				}
			}
			lineLengths.Add(count);
		}
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		// Clearing first keeps the old indices from pointing past the new, shorter vertex array.
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.colors = colors.ToArray();
		mesh.SetIndices(indices.ToArray(), MeshTopology.Lines, 0);
	}
}

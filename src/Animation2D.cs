using UnityEngine;

// A sprite-sheet quad: each event is a row of the sheet and each frame a cell of that row.
// The shown cell is set through the mesh's uv, the colour through its vertex colours.
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Animation2D : MonoBehaviour
{
	public int[] frames = new int[] { 1 };	// frame count of each event
	public Vector2 size = Vector2.one;	// the quad's size in world units when the object has no mesh yet

	private int currentEvent;
	private int currentFrame;
	private Color color = Color.white;

	public int CurrentFrame
	{
		get { return currentFrame; }
	}
	public int CurrentEvent
	{
		get { return currentEvent; }
	}

	// Gives this object its own copy of its quad, so that its frame and colour are its own.
	public void InitAnimationMesh()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter.sharedMesh != null && filter.sharedMesh.vertices.Length > 0) {
			filter.sharedMesh = Util.CreateMeshCopy(filter.sharedMesh);
		}
		UpdateMesh();
	}

	public void SetFrame(int frame)
	{
		SetFrame(currentEvent, frame);
	}

	public void SetFrame(int eventId, int frame)
	{
		currentEvent = eventId;
		currentFrame = frame;
		UpdateMesh();
	}

	public void NextFrame()
	{
		SetFrame(currentEvent, (currentFrame + 1) % FrameCount(currentEvent));
	}

	public void SetColor(Color color)
	{
		this.color = color;
		UpdateMesh();
	}

	int FrameCount(int eventId)
	{
		return Mathf.Max(1, frames[Mathf.Clamp(eventId, 0, frames.Length - 1)]);
	}

	void UpdateMesh()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter.sharedMesh == null || filter.sharedMesh.vertices.Length == 0) {
			filter.sharedMesh = Util.PrepareMesh(size.x * 10, size.y * 10);
		}
		Mesh mesh = filter.sharedMesh;
		int columns = 1;
		foreach (int count in frames) {
			columns = Mathf.Max(columns, count);
		}
		float u0 = (float)currentFrame / columns, u1 = (float)(currentFrame + 1) / columns;
		float v1 = 1f - (float)currentEvent / frames.Length, v0 = 1f - (float)(currentEvent + 1) / frames.Length;
		Bounds bounds = mesh.bounds;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = new Vector2[vertices.Length];
		for (int i = 0; i < uv.Length; i++) {
			Vector3 v = vertices[i];
			float x = bounds.size.x > 0 ? (v.x - bounds.min.x) / bounds.size.x : 0;
			float y = bounds.size.y > 0 ? (v.y - bounds.min.y) / bounds.size.y : 0;
			uv[i] = new Vector2(Mathf.Lerp(u0, u1, x), Mathf.Lerp(v0, v1, y));
		}
		mesh.uv = uv;
		Util.SetMeshColors(mesh, color);
	}
}

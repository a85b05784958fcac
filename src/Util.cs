using System;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

// Helpers the scripts share: pointer positions, layers, meshes, data path and the time check.
public class Util
{
	// Where installed maps and their pictures are kept.
	public static string DataPath
	{
		get { return Application.persistentDataPath + "/"; }
	}

	// The time servers asked by GetFastestNISTDate: a setting (environment variable TIME_SERVERS, comma separated), this machine by default.
	public static string[] TimeServers = (Environment.GetEnvironmentVariable("TIME_SERVERS") ?? "localhost").Split(',');

	// The map store's address (a setting: environment variable MAP_STORE).
	public static string MapStoreURL = Environment.GetEnvironmentVariable("MAP_STORE") ?? "http://www.mapshare.example";

	public static bool IsInEditor()
	{
		return Application.isEditor;
	}

	public static bool IsScreenHD()
	{
		return Mathf.Max(Screen.width, Screen.height) > Config.SCREEN_WIDTH;
	}

	// The first touch, or the mouse, in screen pixels; false when there is no pointer.
	static bool GetScreenPointer(out Vector3 screen)
	{
		if (Input.touchCount > 0) {
			screen = Input.GetTouch(0).position;
			return true;
		}
		screen = Input.mousePosition;
		return Input.GetMouseButton(0) || Input.GetMouseButtonUp(0);
	}

	// The pointer in the world of the given camera; Vector3.zero for no pointer. flatZ puts it on z = 0.
	public static Vector3 GetPointerPosition(Camera camera, bool flatZ = true)
	{
		Vector3 screen;
		if (!GetScreenPointer(out screen)) {
			return Vector3.zero;
		}
		Vector3 world = TranslatePointerPosition(camera, screen);
		if (flatZ) {
			world.z = 0;
		}
		return world;
	}

	public static Vector3 GetWorldPosition(Camera camera)
	{
		return GetPointerPosition(camera, false);
	}

	// A screen position to the world of the given camera, on the camera's near plane.
	public static Vector3 TranslatePointerPosition(Camera camera, Vector3 screenPosition)
	{
		screenPosition.z = camera.nearClipPlane;
		return camera.ScreenToWorldPoint(screenPosition);
	}

	// Whether a position in the GUI camera's world is over the map (as the main camera shows it).
	public static bool ContainsOnMap(Vector3 guiPosition)
	{
		Vector3 world = Camera.main.ScreenToWorldPoint(GUICamera.Instance.camera.WorldToScreenPoint(guiPosition));
		Vector3 center = Map.Instance.transform.position;
		Vector2 half = Map.Instance.Size / 2;
		return Mathf.Abs(world.x - center.x) <= half.x && Mathf.Abs(world.y - center.y) <= half.y;
	}

	public static void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root) {
			MoveToLayer(child, layer);
		}
	}

	public static void DrawBounds(Bounds bounds, Color color)
	{
		Vector3 min = bounds.min, max = bounds.max;
		DrawRect(new Rect(min.x, min.y, max.x - min.x, max.y - min.y), color);
	}

	public static void DrawRect(Rect rect, Color color)
	{
		Debug.DrawLine(new Vector3(rect.xMin, rect.yMin), new Vector3(rect.xMax, rect.yMin), color);
		Debug.DrawLine(new Vector3(rect.xMax, rect.yMin), new Vector3(rect.xMax, rect.yMax), color);
		Debug.DrawLine(new Vector3(rect.xMax, rect.yMax), new Vector3(rect.xMin, rect.yMax), color);
		Debug.DrawLine(new Vector3(rect.xMin, rect.yMax), new Vector3(rect.xMin, rect.yMin), color);
	}

	// A quad of the given size in tenths of a world unit (the GUI camera's pixels) centred on the origin.
	public static Mesh PrepareMesh(float width, float height)
	{
		Mesh mesh = new Mesh();
		float w = width / 20, h = height / 20;
		mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateNormals();
		return mesh;
	}

	public static void SetMeshColors(Mesh mesh, Color color)
	{
		Color[] colors = new Color[mesh.vertices.Length];
		for (int i = 0; i < colors.Length; i++) {
			colors[i] = color;
		}
		mesh.colors = colors;
	}

	public static Mesh CreateMeshCopy(Mesh mesh)
	{
		Mesh copy = new Mesh();
		copy.vertices = (Vector3[])mesh.vertices.Clone();
		copy.uv = (Vector2[])mesh.uv.Clone();
		copy.colors = (Color[])mesh.colors.Clone();
		copy.triangles = (int[])mesh.triangles.Clone();
		copy.normals = (Vector3[])mesh.normals.Clone();
		return copy;
	}

	// Asks each time server (daytime protocol, port 13) and returns the first answer; DateTime.MinValue when none answers.
	public static DateTime GetFastestNISTDate()
	{
		foreach (string server in TimeServers) {
			try {
				using (TcpClient client = new TcpClient()) {
					if (!client.ConnectAsync(server.Trim(), 13).Wait(2000)) {
						continue;
					}
					client.ReceiveTimeout = 2000;
					string answer = new StreamReader(client.GetStream()).ReadToEnd();
					// NIST answers "JJJJJ YR-MO-DA HH:MM:SS TT L H msADV UTC(NIST) OTM"
					string[] parts = answer.Trim().Split(' ');
					if (parts.Length > 2) {
						return DateTime.ParseExact(parts[1] + " " + parts[2], "yy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
					}
				}
			} catch (Exception) {
			}
		}
		return DateTime.MinValue;
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Touches, taps and drags through DragObserver, and the widgets that listen to them.
public class TouchTests
{
	List<string> log = new List<string>();

	// The GUI camera: 10 screen pixels a world unit, the screen's centre (512, 384) at the origin.
	static void Cameras()
	{
		PlayerLoop.Reset();
		GameObject gui = new GameObject("gui camera");
		gui.AddComponent<Camera>().orthographicSize = 38.4f;
		gui.AddComponent<GUICamera>();
		GameObject main = new GameObject("main camera");
		main.tag = "MainCamera";
		main.AddComponent<Camera>().orthographicSize = 38.4f;
		main.transform.position = new Vector3(0, 0, -10);
		new GameObject("drag observer").AddComponent<DragObserver>();
	}

	internal static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.layer = Config.GUI_LAYER;
		return go;
	}

	ObserverCollider Collider(string name, Vector3 position, float size)
	{
		ObserverCollider c = Make(name, null, position).AddComponent<ObserverCollider>();
		c.ColliderSize = new Vector3(size, size, 0);
		Listen(c);
		return c;
	}

	void Listen(ObserverCollider c)
	{
		c.TouchDown += t => log.Add(c.name + " down");
		c.TouchUp += t => log.Add(c.name + " up");
		c.BeginMove += t => log.Add(c.name + " begin");
		c.Moving += t => log.Add(c.name + " moving " + t.LastPos.x.ToString("0.0"));
		c.EndMove += t => log.Add(c.name + " end");
	}

	static void Tap(float x, float y)
	{
		Input.TouchDown(0, x, y);
		PlayerLoop.Frame();
		Input.TouchUp(0, x, y);
		PlayerLoop.Frame();
	}

	string Take()
	{
		string s = string.Join(", ", log);
		log.Clear();
		return s;
	}

	[Fact]
	public void TapsAndDragsGoToTheFrontMostTouchableCollider()
	{
		Cameras();
		ObserverCollider back = Collider("back", new Vector3(0, 0, 20), 20);
		ObserverCollider front = Collider("front", new Vector3(0, 0, 10), 10);
		GameObject canvas = new GameObject("canvas");
		canvas.AddComponent<CanvasCollider>();
		Listen(CanvasCollider.Instance.collider);
		PlayerLoop.Frame();

		Tap(512, 384);
		Assert.Equal("front down, front up", Take());
		Tap(582, 384);
		Assert.Equal("back down, back up", Take());
		Tap(900, 384);
		Assert.Equal("canvas down, canvas up", Take());

		Input.TouchDown(0, 512, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 530, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 530, 384);
		PlayerLoop.Frame();
		Input.TouchUp(0, 700, 384);
		PlayerLoop.Frame();
		Assert.Equal("front down, front begin, front moving 1.8, front moving 18.8, front end", Take());

		front.enabled = false;
		Tap(512, 384);
		front.enabled = true;
		Util.MoveToLayer(front.transform, Config.NO_RENDER_LAYER);
		Tap(512, 384);
		Assert.Equal("back down, back up, back down, back up", Take());

		DragObserver.Instance.enabled = false;
		Tap(512, 384);
		Assert.Equal("", Take());
	}
}

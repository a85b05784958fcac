using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One finger on the 1024x768 screen (pixels, origin bottom left), each step a frame, and taps on the controls that stand there.
public static class Touches
{
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			PlayerLoop.Frame();
		}
	}

	public static void Down(float x, float y) { Input.TouchDown(0, x, y); Frames(1); }
	public static void Move(float x, float y) { Input.TouchMove(0, x, y); Frames(1); }
	public static void Up(float x, float y) { Input.TouchUp(0, x, y); Frames(1); }
	/// <summary>
	/// Two frames: down, then up at the same point.
	/// </summary>
	public static void Tap(float x, float y) { Down(x, y); Up(x, y); }
	/// <summary>
	/// Three frames with one move halfway: from (0,0) to (100,50) the finger passes (50,25).
	/// </summary>
	public static void Drag(float x0, float y0, float x1, float y1) { Down(x0, y0); Move((x0 + x1) / 2, (y0 + y1) / 2); Up(x1, y1); }

	// Where a GUI control stands on the screen; one past the screen's edges can't be tapped, and fails the test.
	public static Vector3 OnScreen(Component c)
	{
		ObserverCollider collider = c.GetComponent<ObserverCollider>();
		// The collider's offset puts the tap on the collider rather than on the transform's
		// origin.
		Vector3 p = GUICamera.Instance.camera.WorldToScreenPoint(c.transform.position + (collider == null ? Vector3.zero : collider.ColliderPos));
		// Points on the edges still count as on the screen.
		Assert.True(p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height, c.name + " stands off the screen, at " + p);
		return p;
	}

	// A tap on a control, then time for its delay.
	public static void Tap(Component c)
	{
		Vector3 p = OnScreen(c);
		Tap(p.x, p.y);
		Frames(10);
	}

	// The popup shows the text; its button closes it.
	public static void Told(string text)
	{
		Assert.Equal(text, Popup.Instance.text.Text);
		Tap(Popup.Instance.buttons[0]);
	}

	public static T Find<T>(Func<T, bool> which) where T : Component
	{
		// Null when nothing matches.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault(which);
	}
}

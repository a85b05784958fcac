/*
 * Runs position and scale tweens keyed by an int id: MoveTo and ScaleTo take the target's current
 * value as the start, and Update steps each tween linearly towards its end every frame, dropping
 * it once done or once its target is destroyed; Instance finds or creates the one component.
 */
using System.Collections.Generic;
using UnityEngine;

// Moves (local position) and scales transforms to a target in 1/speed seconds, one animation per id (see AnimationId); advances each frame.
public class Animate : MonoBehaviour
{
	class Animation
	{
		public Transform target;
		public bool scale;
		public Vector3 from, to;
		public float speed, progress;
	}

	private static Animate instance;
	private Dictionary<int, Animation> playing = new Dictionary<int, Animation>();

	public static Animate Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(Animate)) as Animate;
			}
			if (instance == null) {
				instance = new GameObject("Animate").AddComponent<Animate>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void MoveTo(int id, Transform target, Vector3 destination, float speed)
	{
		Play(id, target, false, target.localPosition, destination, speed);
	}

	public void ScaleTo(int id, Transform target, Vector3 scale, float speed)
	{
		Play(id, target, true, target.localScale, scale, speed);
	}

	public void Stop(int id)
	{
		playing.Remove(id);
	}

	public bool IsPlaying(int id)
	{
		return playing.ContainsKey(id);
	}

	void Play(int id, Transform target, bool scale, Vector3 from, Vector3 to, float speed)
	{
		Animation animation = new Animation();
		animation.target = target;
		animation.scale = scale;
		animation.from = from;
		animation.to = to;
		animation.speed = speed;
		// A new tween on an id already playing replaces it and starts again from progress 0.
		playing[id] = animation;
	}

	void Update()
	{
		// Iterates a copy, since finished tweens are removed from playing inside the loop.
		foreach (KeyValuePair<int, Animation> pair in new List<KeyValuePair<int, Animation>>(playing)) {
			Animation animation = pair.Value;
			if (animation.target == null) {
				playing.Remove(pair.Key);
				continue;
			}
			// Speed is the fraction per second: speed 2 with 0.1 s frames adds 0.2 a frame, ending
			// in 5 frames.
			animation.progress = Mathf.Min(1f, animation.progress + Time.deltaTime * animation.speed);
			Vector3 value = Vector3.Lerp(animation.from, animation.to, animation.progress);
			if (animation.scale) {
				animation.target.localScale = value;
			} else {
				animation.target.localPosition = value;
			}
			if (animation.progress >= 1f) {
				playing.Remove(pair.Key);
			}
		}
	}
}

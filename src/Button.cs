/*
 * Base for tappable controls: Start subscribes to the ObserverCollider's TouchUp, BeginMove and
 * EndMove events, and a touch up plays the default button sound. A move that ends within
 * Config.ANDROID_TAP_TIME of its start also counts as a tap. Subclasses override
 * ColliderTouchUpHandler and call the base to keep the sound.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class Button : MonoBehaviour 
{
	public ObserverCollider collider;
	private float tapTimer;

	protected virtual void Awake()
	{
		collider = GetComponent<ObserverCollider>();
	}
	protected virtual void Start()
	{
		collider.TouchUp += ColliderTouchUpHandler;
		collider.BeginMove += HandleColliderBeginMove;
		collider.EndMove += HandleColliderEndMove;
	}

	void HandleColliderEndMove (ObserverTouch touch)
	{
		if(Time.time - tapTimer < Config.ANDROID_TAP_TIME) {
			ColliderTouchUpHandler(touch);
		}
	}

	void HandleColliderBeginMove (ObserverTouch touch)
	{
		tapTimer = Time.time;
	}

	protected virtual void OnDestroy()
	{
	}
	protected virtual void ColliderTouchUpHandler(ObserverTouch touch)
	{
		AudioManager.Instance.PlayButton(Sound.Default);
	}
	public virtual void Reset()
	{
	}
}

/*
 * Plays short interface sounds by cycling through the AudioSource components found among this
 * object's children. Each clip is loaded from Resources on its first use and cached by its path.
 * Instance finds the scene's AudioManager lazily on first access, and PlayButton turns a Sound
 * value into an index into the buttons path table.
 */
using UnityEngine;
using System.Collections.Generic;
public class AudioManager : MonoBehaviour
{
	private Dictionary<string, AudioClip> resources;        // cache file resources
	private AudioSource[] sources;
	/// <summary>
	/// Index of the source the next sound will use; it wraps back to zero after the last child
	/// source.
	/// </summary>
	private int last;
	private static AudioManager instance;
	public float defaultSoundVolume = 1f;

	/// <summary>
	/// Indexed by the integer value of a Sound, so that value must be 0, 1 or 2.
	/// </summary>
	private string[] buttons = new string[]{
		"Audio/buttonpress",
		"Audio/chatnotification",
		"Audio/mainmenu"
	};
	public static AudioManager Instance
	{
		get
		{
			if (instance==null)
			{	
				instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;			
			}
			return instance;
		}
	}
    void Awake()
	{
		AudioSource[] sources = GetComponentsInChildren<AudioSource>();
		resources = new Dictionary<string, AudioClip>();
		this.sources = new AudioSource[sources.Length];
		for(int i=0; i<sources.Length; i++) {
			this.sources[i] = sources[i];
        }
	}

	public void UpdateSettings() {
	}

	public void PlayButton(Sound sound) {
		Play(buttons [(int)sound]);		
	}

	public void StartMenuMusic() {
	}

	private void Play(string resourcePath) {
        // Any stored value other than zero mutes playback, and a missing key reads as 0, so sounds
        // play until the key is set.
        if(PlayerPrefs.GetInt("sound") != 0) {
            return;
        }

		if(!resources.ContainsKey(resourcePath)) {
			resources[resourcePath] = Resources.Load(resourcePath) as AudioClip;
		}

		sources[last].volume = defaultSoundVolume;
		sources[last].clip = resources[resourcePath];
		sources[last].Play();
		// Round robin: with three sources the index runs 0, 1, 2, 0, so a new sound takes over the
		// oldest source even if it is still playing.
		last = (last + 1) % sources.Length;
	}
}

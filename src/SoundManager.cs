using UnityEngine;

/// <summary>
/// Plays the sounds under Resources/Sounds by name, through one AudioSource on its object.
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	AudioSource source;

	void Awake () {
		instance = this;
		source = gameObject.AddComponent<AudioSource> ();
	}

	/// <summary>
	/// A one-shot sound plays over what is playing; any other replaces it, looping if asked.
	/// </summary>
	public void Play (string name, bool loop, bool oneShot) {
		AudioClip clip = Resources.Load<AudioClip> ("Sounds/" + name);
		if (oneShot) {
			source.PlayOneShot (clip);
		} else {
			source.clip = clip;
			source.loop = loop;
			source.Play ();
		}
	}

	public void StopAll () {
		source.Stop ();
	}
}

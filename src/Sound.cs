/*
 * Plays a clip through an AudioSource that is added on first use. The static Play spawns a "Sound"
 * object at a position, which destroys itself once playback stops.
 */
using UnityEngine;

// Plays the attached sound and destroys the game object when the sound is done
[AddComponentMenu("Scripts/Game/Sound")]
public class Sound : MonoBehaviour
{
	public AudioClip clip;
	public float minRange = 20f;
	public float maxRange = 80f;
	public bool destroyGameObjectWhenDone = false;

	AudioSource mSource = null;

	public bool Play ()
	{
		if (clip != null)
		{
			if (mSource == null) mSource = gameObject.AddComponent<AudioSource>();
			mSource.minDistance = minRange;
			mSource.maxDistance = maxRange;
			mSource.clip = clip;
			mSource.Play();
			return true;
		}
		return false;
	}

	void Update ()
	{
		// This needs mSource to be set, so an object whose Play was never called, or had no clip,
		// is never destroyed.
		if (destroyGameObjectWhenDone && mSource != null && !mSource.isPlaying)
		{
			Destroy(gameObject);
		}
	}

	public static void Play (AudioClip clip, Vector3 pos)
	{
		if (clip != null)
		{
			GameObject go = new GameObject("Sound");
			go.transform.position = pos;
			Sound cs = go.AddComponent<Sound>();
			cs.clip = clip;
			cs.destroyGameObjectWhenDone = true;
			cs.Play();
		}
	}
}

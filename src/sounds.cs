/*
 * Owns the background music and the kill-streak clips used by photon. Load applies the saved sound
 * option, and On and Off switch the global AudioListener volume and the music, then save the
 * choice. Play spawns a sound object at the option volume and destroys it after its clip.
 */
using UnityEngine;
using System.Collections;

public class sounds : MonoBehaviour
{	
	public bool disable;
	public AudioSource music;
	public bool on = true;
	public AudioListener listener;
	
	public AudioClip[] killSound; //Звуки убийств
	public GameObject soundPrefab; //Prefab звука
	
	// Use this for initialization
	void Start ()
	{
		music = GetComponent<AudioSource>();	
	}
	
	public void Load() {
		on = core.options.sound;
		if (on) music.enabled = true;
		
		if (on) AudioListener.volume = 1.0f;
		if (!on) AudioListener.volume = 0.0f;
	}
	
	void OnListener() {if (listener != null) AudioListener.volume = 1.0f;}
	public void OffListener() {if (listener != null) AudioListener.volume = 0.0f;}
	
	public void On(){
		on = true;
		AudioListener.volume = 1.0f;
		music.Play();
		core.options.SaveSound();
	}
	
	public void Off() {
		music.Pause();
		on = false;
		AudioListener.volume = 0.0f;
		core.options.SaveSound();
	}	
	
	IEnumerator Play(GameObject source, Vector3 pos)
	{
		GameObject go = Instantiate(source, pos, Quaternion.identity) as GameObject;
		AudioSource sound = go.GetComponent<AudioSource>();
		sound.volume = core.options.soundVolume;
		// Waits exactly the clip length, so the object lives just long enough to finish playing.
		yield return new WaitForSeconds(sound.clip.length);
		Destroy(sound.gameObject);
	}	
}

/*
 * Plays one randomly picked clip when the detonator explodes. It does nothing when the component
 * is off, when detail is below the threshold, or when there are no clips.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Detonator/Sound")]
[RequireComponent(typeof(Detonator))]
public class DetonatorSound : DetonatorComponent
{
	public AudioClip[] audioClips;
	public float minDistance = 20.0f;
	public float maxDistance = 100.0f;
	public float volume = 1.0f;
	
	public override void Explode()
	{
		if (!on || detailThreshold > detail || audioClips == null || audioClips.Length == 0)
			return;
		
		// Rounding picks 0..Length-1. With 3 clips, 0.6 gives round(1.2) = 1, and each end clip is
		// picked half as often as a middle one.
		int index = Mathf.RoundToInt(Random.value * (audioClips.Length - 1));
		
		// The AudioSource is added on the first call and reused after.
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		if (audio == null) audio = gameObject.AddComponent<AudioSource>();
		audio.minDistance = minDistance;
		audio.maxDistance = maxDistance;
		audio.rolloffMode = AudioRolloffMode.Linear;
		audio.volume = volume;
		audio.playOnAwake = false;
		audio.bypassEffects = true;
		
		audio.PlayOneShot(audioClips[index], 1.0f);
	}
}

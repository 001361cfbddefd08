/*
 * While enabled, this replaces the global fog, ambient light, particle tint and camera background
 * with the component's values. On disable it puts back the fog and ambient settings it saved.
 * Instance points to the most recently enabled one.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Managers/Render Settings")]
public class SceneRenderSettings : MonoBehaviour
{
	private static SceneRenderSettings mInstance = null;
	public static SceneRenderSettings Instance { get { return mInstance; } }

	public Color fogColor = Color.black;
	public Vector2 fogRange = new Vector2(45f, 150f);
	public Color ambientColor = Color.black;
	public Color particleTint = Color.white;
	public bool nightTimeLights = false;

	bool mFog = false;
	Vector2 mFogRange;
	Color mFogColor;
	Color mAmbientColor;
	public bool useFog = true;

	void OnEnable()
	{
		mInstance = this;

		// Cache the default parameters
		mAmbientColor = RenderSettings.ambientLight;
		mFogRange.x = RenderSettings.fogStartDistance;
		mFogRange.y = RenderSettings.fogEndDistance;
		mFogColor = RenderSettings.fogColor;
		mFog = RenderSettings.fog;

		// Make sure our particle tint gets applied
		Shader.SetGlobalColor("_ParticleTint", particleTint);
		
		// Apply the new parameters
		MainCamera.backgroundColor = fogColor;
		// useFog switches fog on or off, and fogRange holds the start and end distances, which
		// default to 45 and 150.
		RenderSettings.fog = useFog;
		RenderSettings.fogStartDistance = fogRange.x;
		RenderSettings.fogEndDistance = fogRange.y;
		RenderSettings.fogColor = fogColor;
		RenderSettings.ambientLight = ambientColor;
	}

	void OnDisable()
	{
		// Restore the default parameters
		RenderSettings.ambientLight = mAmbientColor;
		RenderSettings.fogStartDistance = mFogRange.x;
		RenderSettings.fogEndDistance = mFogRange.y;
		RenderSettings.fogColor = mFogColor;
		RenderSettings.fog = mFog;

		// The singleton is cleared only if it still points here, so disabling an older instance
		// after a newer one was enabled keeps the newer one reachable.
		if (mInstance == this) mInstance = null;
	}
}

using UnityEngine;

[AddComponentMenu("Scripts/SCT/Config")]
public class SCTConfig : MonoBehaviour
{
	public enum SCTBackgroundType
	{
		None,
		Outlined,
		Shadowed,
	}
	
	/// <summary>
	/// Field initializers cannot call instance methods, so the curve builders are static.
	/// </summary>
	public AnimationCurve alphaCurve = SetAlphaCurve();
	public AnimationCurve sizeCurve  = SetSizeCurve();
	public AnimationCurve travelCurve = SetTravelCurve();
	
	public GUIStyle style;
	public Color shadowColor;
	public SCTBackgroundType backgroundType;
	
	// For singleton purposes
	public static SCTConfig Instance = null;
	
	void OnEnable ()
	{
		// The most recently enabled config wins. OnDisable only clears Instance when it still
		// points here.
		Instance = this;
	}
	
	void OnDisable ()
	{
		if(Instance == this)
			Instance = null;
	}
	
	// Using initializer to set our animation curve default value.
	// Adjust to your needs
	static AnimationCurve SetAlphaCurve(){
		AnimationCurve newCurve = new AnimationCurve();
		// Alpha rises from 0.1 to full by 0.2, holds until 2, then fades to 0 at 2.8.
		newCurve.AddKey(0f, 0.1f);
		Keyframe key = new Keyframe(0.2f, 1f, 0, 0);
		newCurve.AddKey(key);
		
		key = new Keyframe(2f, 1f, 0, 0);
		newCurve.AddKey(key);
		key = new Keyframe(2.8f, 0f, -1.25f, -1.25f);
		newCurve.AddKey(key);
		
		return newCurve;
	}
	
	// animation Curve for size .... 
	// Same thing as alpha curve
	// modify as you want
	static AnimationCurve SetSizeCurve(){
		AnimationCurve newCurve = new AnimationCurve();
		// Size pops from 0 to 1 by 0.1392, overshoots to 1.2 at 0.2, then settles at 1 from 0.25
		// on.
		newCurve.AddKey(0.0f, 0);
		newCurve.AddKey(0.1392f, 1);
		newCurve.AddKey(0.2f, 1.2f);
		newCurve.AddKey(0.25f, 1);
		
		return newCurve;
	}
	
	// Animation curve for travel ....
	// Modify as you want	
	static AnimationCurve SetTravelCurve(){
		AnimationCurve newCurve = new AnimationCurve();

		// Travel stays at 0 until 0.2, since the curve clamps before its first key, then rises to
		// 90 at 2.8, when alpha reaches 0.
		newCurve.AddKey(0.2f, 0f);
		newCurve.AddKey(2.8f, 90f);
		
		return newCurve;
	}
}

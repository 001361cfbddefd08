using UnityEngine;

/// <summary>
///  Script that ends the game when the attached game object gets destroyed.
/// </summary>
[AddComponentMenu("Scripts/Tutorial/End Game (when destroyed)")]
public class TutorialEndGame : MonoBehaviour
{
	void OnDestroy () { Mission.Win(); }
}

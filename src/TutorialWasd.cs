using UnityEngine;

/// <summary>
/// Tutorial script that hides the game object after the player has pressed WASD.
/// </summary>

[AddComponentMenu("Scripts/Tutorial/WASD")]
public class TutorialWASD : MonoBehaviour
{
	bool mKeyW = false;
	bool mKeyA = false;
	bool mKeyS = false;
	bool mKeyD = false;

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			mKeyW = true;
		}

		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			mKeyA = true;
		}

		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			mKeyS = true;
		}

		if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			mKeyD = true;
		}

		if (mKeyW && mKeyA && mKeyS && mKeyD)
		{
			Destroy(gameObject);
		}
	}
}

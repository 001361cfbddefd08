/*
 * Lets the player browse profiles by moving the main camera between nodes, one node per profile
 * index, and then start a game, the tutorial or the tank editor with that index. The chosen index
 * is written with Profile.SetCurrentProfile only when a scene-loading button is pressed, so Back
 * leaves the stored profile untouched.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/UI/Main Menu")]
public class ProfileSelectionUI : MonoBehaviour
{
	public GUIStyle statStyle;
	public Texture2D leftImg;
	public Texture2D rightImg;
	public Texture2D backImg;
	public Texture2D editImg;
	public Texture2D deleteImg;
	public Texture2D confirmImg;
	public Texture2D startImg;
	public Texture2D tutorialImg;
	public List<GameObject> cameraNodes = new List<GameObject>();
	
	int mCurrentProfile = 0;
	
	void Start()
	{
		mCurrentProfile = PlayerPrefs.GetInt("CurrentProfile", 0);
	}
	
	void OnEnable () { GUIManager.AddGUI(gameObject, CustomGUI, true); }
	void OnDisable () { GUIManager.RemoveGUI(CustomGUI); }
		
	void _OnGUI () { CustomGUI(); }
	void CustomGUI ()
	{
		GameObject cam = MainCamera.main.gameObject;

		// Runs on every GUI call and eases the camera toward the selected node with factor 0.05,
		// so after a switch it keeps closing the gap over many calls.
		cam.transform.position = Interpolation.Linear(cam.transform.position, cameraNodes[mCurrentProfile].transform.position, 0.05f);
		cam.transform.rotation = Interpolation.Linear(cam.transform.rotation, cameraNodes[mCurrentProfile].transform.rotation, 0.05f);

		Vector2 screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		float scale = GUIManager.scale;
		Vector2 pos;
		
		if(leftImg != null)
		{
			pos = new Vector2(10 + leftImg.width * 0.5f * scale, screenCenter.y);
			// Each arrow hides at its end of the range, which keeps the index between 0 and
			// cameraNodes.Count - 1.
			if(mCurrentProfile > 0)
				if(ToolsUI.DrawCenteredButton(pos, leftImg, true, scale))
				{
					mCurrentProfile--;
				}
		}
		if(rightImg != null)
		{
			pos = new Vector2(Screen.width - 10 - rightImg.width * 0.5f * scale, screenCenter.y);
			if(mCurrentProfile < (cameraNodes.Count - 1))
				if(ToolsUI.DrawCenteredButton(pos, rightImg, true, scale))
				{
					mCurrentProfile++;
				}
		}
		
		if(backImg != null)
		{
			pos = new Vector2(10 + backImg.width * 0.5f * scale, Screen.height - backImg.height * 0.5f * scale - 10);
			if(ToolsUI.DrawCenteredButton(pos, backImg, true, scale))
			{
				LoadingScreen.LoadLevel("MainMenu", true);
			}
		}

		if(editImg != null)
		{
			pos = new Vector2(screenCenter.x - editImg.width * 0.5f * scale - 5, Screen.height - editImg.height * 0.5f * scale - 10);
			if(ToolsUI.DrawCenteredButton(pos, editImg, true, scale))
			{
				Profile.SetCurrentProfile(mCurrentProfile);
				LoadingScreen.LoadLevel("Tank Editor", true);
			}
		}
		
		if(startImg != null)
		{
			pos = new Vector2(Screen.width - startImg.width * 0.5f * scale - 10, Screen.height - startImg.height * 0.5f * scale - 10);
			if(ToolsUI.DrawCenteredButton(pos, startImg, true, scale))
			{
				Profile.SetCurrentProfile(mCurrentProfile);
				LoadingScreen.LoadLevel("Frozen", false);
			}

			if(tutorialImg != null)
			{
				// Stacks the tutorial button directly above the start button and reuses its x; it
				// is only drawn when the start image exists.
				pos = new Vector2(pos.x, Screen.height - startImg.height * scale - 10 - tutorialImg.height * scale * 0.5f);
				if(ToolsUI.DrawCenteredButton(pos, tutorialImg, true, scale))
				{
					Profile.SetCurrentProfile(mCurrentProfile);
					LoadingScreen.LoadLevel("Tutorial", true);
				}
			}
		}
	}
}

/*
 * Drives a unit's on-screen HUD. Start finds the Unit on the root object, caches its turret,
 * capturable item and aim components, then calls OnHUD to create the UI objects. For the locally
 * owned unit, these are aim box and crosshair sprites, which Update moves to the turret's target
 * and aiming points each frame. Every unit also gets a name label that follows its transform.
 * OnDisable destroys these objects and OnEnable rebuilds them. _OnGUI is an immediate-mode drawing
 * path for name labels, consumable icons, health, shield and recharge bars, and aim textures.
 */
using UnityEngine;

/// <summary>
/// Displays unit's health and shield levels. Must be attached to a unit or one of its children.
/// </summary>

[AddComponentMenu("Scripts/UI/Unit HUD")]
public class UnitHUD : Photon.MonoBehaviour
{
	public bool showName = true;

	/// <summary>
	/// Stays null until Start succeeds, so OnEnable, which runs before Start, skips OnHUD the first
	/// time and Start calls it instead.
	/// </summary>
	Unit mUnit;
	TurningTurret mTurret;
	Capturable mItem;
	/// <summary>
	/// Horizontal half-diagonal of the collider bounds, computed lazily in _OnGUI while it is zero.
	/// </summary>
	float mOffset = 0;
	/// <summary>
	/// Smoothed health fraction, lerped toward the real value in _OnGUI.
	/// </summary>
	float mHealth = 1f;

	/// <summary>
	/// Fade alphas for the health and recharge bars, eased toward 0 or 1 each _OnGUI call.
	/// </summary>
	float mHealthAlpha = 0f;
	float mRechargeAlpha = 0;
	
	public string visibleName;
	
	public float offsetMultiplier = 1f;
	
	AimPrototype mAim;
	
	#region UI
	Transform mTrans;
	
	Camera mGameCamera;
	
	Camera mUICamera;
	
	GameObject aimBoxTexture;
	
	GameObject aimCrossTexture;
	
	GameObject namePlayerObject;
	
	HUDText namePlayer;

	public void ShowName()
	{
	}
	#endregion
	
	void Start ()
	{
		Transform root = ToolsUI.GetLikelyRoot(transform);
		mUnit = root.GetComponent<Unit>();

		// Without a Unit there is nothing to show, so the component removes itself and stops.
		if (mUnit == null)
		{
			Debug.LogError("Expecting a Unit script to be present");
			Destroy(this);
			return;
		}

		mTurret = root.GetComponentInChildren<TurningTurret>();
		mItem = root.GetComponentInChildren<Capturable>();
		mAim = root.GetComponentInChildren<AimPrototype>();
		
		// Cameras are looked up only for the owner, and Update reads them only when
		// photonView.isMine is true.
		if (photonView.isMine)
		{
			mGameCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			mUICamera = NGUITools.FindCameraForLayer(MyBut.inst._parent.gameObject.layer);
		}
		OnHUD();
	}
	
	void OnHUD()
	{
		if (photonView.isMine)
		{
			// Sprite sizes come from the configured textures' pixel dimensions.
			aimBoxTexture = MyBut.inst.CreateSprite("aimBox", new Vector3(GameConfig.Instance.aimBoxTexture.width, GameConfig.Instance.aimBoxTexture.height, 1));
			
			aimCrossTexture = MyBut.inst.CreateSprite("aimPlus", new Vector3(GameConfig.Instance.aimCrossTexture.width, GameConfig.Instance.aimCrossTexture.height, 1));
			mTrans = aimBoxTexture.transform;
		}
		
		
		if (photonView != null)
		{
			namePlayerObject = MyBut.inst.CreateHUDText();
			namePlayer = namePlayerObject.AddComponent<HUDText>();
			namePlayer.font = MyBut.inst._font;
			namePlayer.effect = UILabel.Effect.Outline;
			UIFollowTarget ft = namePlayerObject.AddComponent<UIFollowTarget>();
			ft.target = transform;
			
			// A linear curve from 120 to 120 gives a constant offset.
			namePlayer.offsetCurve = AnimationCurve.Linear(0, 120f, 200f, 120);
			
			GameConfig gc = GameConfig.Instance;
			
			if (gc != null)
			{
				Vector2 pos = MainCamera.GetScreenPos(transform.position);
				// The name is added only if the unit is on screen when OnHUD runs and belongs to
				// another player.
				if (ToolsUI.IsVisible(pos) && !photonView.isMine)
				{
					// Red marks a unit outside the local player's group, or any unit in faction 3,
					// where everyone fights everyone. Green marks a unit in the same group.
					if (core.photon.myGroup != mUnit.faction || mUnit.faction == 3)
					{
						namePlayer.Add(string.IsNullOrEmpty(visibleName) ? name : visibleName, Color.red, 300);
					}
					else
					{
						namePlayer.Add(string.IsNullOrEmpty(visibleName) ? name : visibleName, Color.green, 300);
					}
				}
			}
		}
	}

	void OnEnable () { if (mUnit != null) OnHUD(); }

	/// <summary>
	/// Undoes what OnHUD created, so a later OnEnable can recreate the objects without leaving
	/// duplicates.
	/// </summary>
	void OnDisable ()
	{
		if (photonView.isMine)
		{
			DestroyObject(aimBoxTexture);
			DestroyObject(aimCrossTexture);
		}
		if (photonView != null)
		{
			DestroyObject(namePlayerObject);
		}
	}
	
	void Update()
	{
		if (photonView != null && photonView.isMine && mTurret != null)
		{
			Texture2D tex = GameConfig.Instance.aimBoxTexture;
			if (tex != null)
			{
				// Converts the target's game-camera viewport point into a UI-camera world point.
				// If the point is off screen, the sprite keeps its last position.
				Vector3 viewp = mGameCamera.WorldToViewportPoint(mTurret.targetPos);
				Vector2 pos = MainCamera.GetScreenPos(mTurret.targetPos);
				if (ToolsUI.IsVisible(pos))
				{
					aimBoxTexture.transform.position = mUICamera.ViewportToWorldPoint(viewp);
					aimBoxTexture.transform.localPosition = MyBut.inst.ResetLocalPosition(aimBoxTexture.transform.localPosition);
				}
			}

			tex = GameConfig.Instance.aimCrossTexture;
			if (tex != null)
			{
				Vector3 viewp = mGameCamera.WorldToViewportPoint(mTurret.aimingPos);
				Vector2 pos = MainCamera.GetScreenPos(mTurret.aimingPos);
				
				if (ToolsUI.IsVisible(pos))
				{
					aimCrossTexture.transform.position = mUICamera.ViewportToWorldPoint(viewp);
					aimCrossTexture.transform.localPosition = MyBut.inst.ResetLocalPosition(aimCrossTexture.transform.localPosition);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Bars are placed relative to the screen position of the unit.
	/// </summary>
	void _OnGUI ()
	{
		Vector2 pos;

		float fade = 1;
		
		if (showName && fade > 0)
		{
			GameConfig gc = GameConfig.Instance;

			if (gc != null)
			{
				pos = MainCamera.GetScreenPos(transform.position);
				if (ToolsUI.IsVisible(pos))
				{
					if (!photonView.isMine)
					{
						if (core.photon.myGroup != mUnit.faction || mUnit.faction == 3)
						{
							ToolsUI.DrawLabel(new Rect(pos.x, pos.y - 60f, 0f, 0f), string.IsNullOrEmpty(visibleName) ? name : visibleName, gc.nameStyleRed, fade);
						}
						else
						{
							ToolsUI.DrawLabel(new Rect(pos.x, pos.y - 60f, 0f, 0f), string.IsNullOrEmpty(visibleName) ? name : visibleName, gc.nameStyle, fade);
						}
					}
					GUI.color = Color.white;
					if (mUnit.useHp)
					{
						GUI.DrawTexture(new Rect(pos.x - 55, pos.y - 80f, 20, 20), gc.hp);
					}
					
					if (mUnit.useGuard)
					{
						GUI.DrawTexture(new Rect(pos.x - 25, pos.y - 80f, 20, 20), gc.guard);
					}
					
					if (mUnit.useExpl)
					{
						GUI.DrawTexture(new Rect(pos.x + 5, pos.y - 80f, 20, 20), gc.expl);
					}
					
					if (mUnit.useSpeed)
					{
						GUI.DrawTexture(new Rect(pos.x + 35, pos.y - 80f, 20, 20), gc.speed);
					}
				}
			}
		}
		
		// Encapsulates all child collider bounds with y flattened. A unit with no collider extent
		// keeps recomputing this on every call.
		if (mOffset == 0)
		{
			Bounds bnds = new Bounds(transform.position, Vector3.zero);
			Collider[] cols = GetComponentsInChildren<Collider>();

			foreach (Collider col in cols) bnds.Encapsulate(col.bounds);
			Vector3 ext = bnds.extents;
			ext.y = 0;
			mOffset = ext.magnitude;
		}

		// Move the bars a bit towards the camera so they rest in front of the unit
		Vector3 fwd = MainCamera.forward;
		fwd.y = 0f;
		fwd.Normalize();
		pos = MainCamera.GetScreenPos(transform.position - fwd*(mOffset * offsetMultiplier));
		
		float shields = mUnit.shieldsPercent;
		float health = mUnit.healthPercent;
		// With no turret, recharge is 1, so no recharge bar is drawn.
		float recharge = (mTurret != null) ? mTurret.rechargePercent : 1f;
		string label = null;
		
		if (mItem != null)
		{
			float progress = mItem.captureProgress;

			// Any capture progress replaces the recharge value and adds the item's action text.
			if (progress > 0f)
			{
				recharge = progress;
				label = mItem.actionText;
			}
		}

		// Fade the bars in only while they're needed
		mHealth = Mathf.Lerp(mHealth, health, Time.deltaTime * 5f);
		// Bars are wanted when anything is below full. For example, full shields, full health and
		// recharge 1 give a = 0, so the bars fade out. Health at 0.5 gives a = 1.
		float a = ((shields < 1f && mUnit.baseShields > 0) || health < 1f || recharge < 1f) ? 1f: 0f;

		mHealthAlpha = Mathf.Lerp(mHealthAlpha, ToolsUI.IsVisible(pos) ? a : 0f, Time.deltaTime * 5f);
		// The recharge bar uses the same target, except when recharge is full.
		if (recharge == 1f) a = 0;
		// Easing factor Time.deltaTime * 5 is about 0.083 per frame at 60 frames per second.
		mRechargeAlpha = Mathf.Lerp(mRechargeAlpha, ToolsUI.IsVisible(pos) ? a : 0f, Time.deltaTime * 5f);
		
		if (mHealthAlpha > 0.001f)
		{
			bool drawRecharge = mRechargeAlpha > 0.001f;
			
			if (mUnit.baseHealth > 0)
			{
				// Shield health meter
				if (mUnit.baseShields > 0)
				{
					GUI.color = new Color(0f, 0f, 0f, mHealthAlpha);
					GUI.DrawTexture(new Rect(pos.x - 25, pos.y - 9, 50, 6), ToolsUI.blankTexture);
					GUI.color = new Color(0.3f, 0.6f, 1f, mHealthAlpha);
					GUI.DrawTexture(new Rect(pos.x - 24, pos.y - 8, (48f * shields), 4), ToolsUI.blankTexture);
				}

				GUI.color = new Color(0f, 0f, 0f, mHealthAlpha);
				GUI.DrawTexture(new Rect(pos.x - 25, pos.y - 3, 50, 6), ToolsUI.blankTexture);
				// Goes from green through yellow to red. Health 1 gives red 0 and green 1. Health
				// 0.5 gives red 1 and green 1. Health 0.25 gives red 1 and green 0.5.
				float red = Mathf.Clamp01(2f - health*2f);
				float green = Mathf.Clamp01(health * 2f);
				GUI.color = new Color(red, green, green * 0.15f, mHealthAlpha);
				GUI.DrawTexture(new Rect(pos.x - 24, pos.y - 2, 48f * health, 4), ToolsUI.blankTexture);
			}

			// Turret recharge meter
			if (drawRecharge)
			{
				GUI.color = new Color(0f, 0f, 0f, mRechargeAlpha);
				GUI.DrawTexture(new Rect(pos.x - 25, pos.y + 2, 50, 6), ToolsUI.blankTexture);
				GUI.color = new Color(1f, 1f, 1f, mRechargeAlpha);
				GUI.DrawTexture(new Rect(pos.x - 24, pos.y + 3, 48f * recharge, 4), ToolsUI.blankTexture);
				
				if (!string.IsNullOrEmpty(label))
				{
					ToolsUI.DrawLabel(new Rect(pos.x - 2, pos.y + 8, 0, 0), label, GameConfig.Instance.actionStyle, mRechargeAlpha);
				}
			}
		}
		#region drawboxes
		if (photonView != null && photonView.isMine && mTurret != null)
		{
			Texture2D tex = GameConfig.Instance.aimBoxTexture;
			if (tex != null)
			{
				Color c = mTurret.lockedOnEnemy ? Color.red : Color.white; 
				if (mAim != null)
				{
					Unit enemy = mAim.enemy;
					Unit unit = mAim.unit;
					if (enemy != null && unit != null)
					{
						// Green when the aimed-at unit shares the aiming unit's faction, and red
						// otherwise. Faction 3 always gives red.
						c = (enemy.faction == unit.faction) ? Color.green : Color.red;
						if (unit.faction == 3)
						{
							c = Color.red;
						}
					}
				}
				
				pos = MainCamera.GetScreenPos(mTurret.targetPos);
				if (ToolsUI.IsVisible(pos))
				{
					GUI.color = c;
					// Centers the texture on the point. A texture 64 pixels wide has its left edge
					// at pos.x - 32.
					GUI.DrawTexture(new Rect(pos.x - (tex.width >> 1), pos.y - (tex.height >> 1), tex.width, tex.height), tex);
				}
			}
			
			tex = GameConfig.Instance.aimCrossTexture;

			if (tex != null)
			{
				Color c = mTurret.lockedOnEnemy ? Color.red : Color.white;
				pos = MainCamera.GetScreenPos(mTurret.aimingPos);

				if (ToolsUI.IsVisible(pos))
				{
					GUI.color = c;
					GUI.DrawTexture(new Rect(pos.x - (tex.width >> 1), pos.y - (tex.height >> 1), tex.width, tex.height), tex);
				}
			}
		}
		#endregion
	}
}

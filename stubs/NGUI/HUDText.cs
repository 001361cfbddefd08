// Stand-in for NGUI HUD Text's HUDText: floating text over a unit; keeps the last text added.
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public UIFont font;
	public UILabel.Effect effect;
	public AnimationCurve offsetCurve;
	public string text;
	public Color color;

	public void Add(object obj, Color c, float stayDuration)
	{
		text = obj.ToString();
		color = c;
	}
}

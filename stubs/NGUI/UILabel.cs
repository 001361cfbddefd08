// Stand-in for NGUI's UILabel: a text widget.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	public string text;
}

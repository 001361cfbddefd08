// Stand-in for NGUI's UIGrid: lays its children out in a column.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 20f;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}

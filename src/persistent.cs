/*
 * Keeps the first instance alive across scene loads and destroys any later duplicate's game
 * object.
 */
using UnityEngine;

public class persistent : MonoBehaviour
{	
	public static persistent thisScript = null;

    void Awake()
    {
		if (thisScript != null && thisScript != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			thisScript = this;
			DontDestroyOnLoad(this);
		}
    }
}

/*
 * Serializable settings for one tank: its objects, purchase flag and stats.
 */
using UnityEngine;

[System.Serializable]
public class Tank {
    public GameObject tank;
    public GameObject cameraNode;
    public bool bought;
    public int reload;
    public int max;
	public int min;
	
    public int guard;
    public int speed;
    public int hp;
}

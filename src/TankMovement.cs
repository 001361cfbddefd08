using UnityEngine;

public class TankMovement : MonoBehaviour {

	// Read by UnitDustTrail: -1 to 1
	public float drive;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Only holds a RouteCar reference assigned in the Inspector.
/// </summary>
public class CheckTrack : MonoBehaviour {
    public RouteCar RCar;
	// Use this for initialization
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

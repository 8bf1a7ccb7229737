/*
 * Logs the click, then loads the scene named "1" when this object's collider is clicked.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {
	float secondspassed;
	
	// Use this for initialization
	void Start () {
		secondspassed = 0.0f;
	}
	
	void OnMouseDown() {  
		Debug.Log("Click on Start"); 
		Application.LoadLevel("1");
	} 

	void Update () {
	}
}

/*
 * Plays the attached audio on every collision and, at start, sets the plane's colour from the
 * saved Level preference, also shrinking it for levels 9 to 14.
 */
using UnityEngine;

public class PlaneScript : MonoBehaviour {
	void OnCollisionEnter(Collision col){
		audio.Play();
	}
	// Use this for initialization
	void Start () {
		Debug.Log("width "+ Screen.width + "height " + Screen.height);
		Vector3 newScale = transform.localScale;
		newScale.x = newScale.x * 1f; 
		newScale.y = newScale.y * 1f; 
		transform.localScale = newScale;
		// Levels 1 to 3 and any value outside 4 to 14 leave the colour and scale unchanged.
		switch (PlayerPrefs.GetInt("Level")) {
		case 2:
			break;
		case 4:
		case 5:
			// Each channel is divided by 256 to bring it into Color's 0 to 1 range.
			renderer.material.color = new Color(255f/256f,162f/256f,253f/256f);
			break;
		case 6:
		case 7:
		case 8:
			renderer.material.color = new Color(6f/256f,200f/256f,255f/256f);
			break;
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
			newScale = transform.localScale;
			// Only x and y shrink to 40% of the current scale; z keeps its value.
			newScale.x = newScale.x * 0.4f; 
			newScale.y = newScale.y * 0.4f; 
			transform.localScale = newScale;
			renderer.material.color = new Color(6f/256f,162f/256f,100f/256f);
			break;
			}
	}
	
	// Update is called once per frame
	void Update () {

	}
}

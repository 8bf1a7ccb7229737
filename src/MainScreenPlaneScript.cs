using UnityEngine;

/// <summary>
/// Entering this scene resets progress to Kitchen, stage 0, level 1.
/// </summary>
public class MainScreenPlaneScript : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		PlayerPrefs.SetString("CurWorld","Kitchen");
		PlayerPrefs.SetInt("StageNum",0);
		PlayerPrefs.SetInt ("Level",1);
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnClick()
	{
		Application.LoadLevel("LevelPass");
	}
	void OnMouseDown()
	{
		Application.LoadLevel("LevelPass");
	}
}

/*
 * Runs the main menu: it resets the zoom offset, shows the instructions, and moves to the level
 * screen on OnClick, OnMouseDown or after 150 seconds, while Escape quits.
 */
using UnityEngine;

public class MenuCameraScript : MonoBehaviour {

	// Use this for initialization
	float secondspassed;
	void Start ()
	{
		PlayerPrefs.SetFloat("ZoomOut",0);
		// 999 is the default returned when no Level is stored, so a first launch starts at level 1
		// while a saved level is kept.
		if(PlayerPrefs.GetInt ("Level",999)==999)
		{
			PlayerPrefs.SetInt ("Level",1);
		}
		secondspassed=0;
	}
	void OnGUI()
	{

		GUIStyle style=new GUIStyle();
		style.normal.textColor=new Color(1,1,1);
		style.fontSize=25*Screen.width/720;
		GUI.Box(new Rect(Screen.width/8f,Screen.height*0.8f,Screen.width,200),"To catch twins, slide 2 fingers on the screen.",style);
		style.fontSize=18*Screen.width/720;
		GUI.Box(new Rect(Screen.width/8f,Screen.height*0.9f,Screen.width,Screen.height/3f),"Designed and programmed by Jordan Sample",style);
		GUI.Box(new Rect(Screen.width/8f,Screen.height*0.95f,Screen.width,Screen.height/3f),"jordan.sample@example.com",style);

	}
	// Update is called once per frame
	void Update () {
		secondspassed+=Time.deltaTime;
		if(secondspassed>150)
		{
			Application.LoadLevel("LevelPass");
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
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

/*
 * Shows the current stage name and level between rounds, then loads the Game scene once more than
 * 3 seconds have passed since Start.
 */
using UnityEngine;

public class LevelPassScript : MonoBehaviour {

float secondspassed;
void OnGUI()
{
	if(GUI.Button(new Rect(0,Screen.height-50,100,50),"Quit"))
	{
		Application.Quit();
	}
	GUIStyle style=new GUIStyle();
	style.fontSize=50*Screen.width/720;
	style.normal.textColor=new Color(1,1,1);
	GUI.Box(new Rect(Screen.width*0.25f,Screen.height*0.2f,Screen.width,Screen.height*0.5f),"Stage: "+PlayerPrefs.GetString("CurWorld"),style);
	
	GUIStyle style2=new GUIStyle();
	style2.fontSize=130*Screen.width/720;
	style2.normal.textColor=new Color(1,1,1);
	GUI.Box(new Rect(Screen.width*0.25f,Screen.height*0.3f,Screen.width,Screen.height*0.5f),"Level "+PlayerPrefs.GetInt("Level"),style2);
	GUIStyle buttonStyle=new GUIStyle(GUI.skin.button);
	buttonStyle.fontSize=40*Screen.width/720;
	buttonStyle.normal.textColor=new Color(1,1,1);
	// Change Stage is offered only during the first 2.7 seconds; after that the screen shows
	// Loading until Update switches scenes after 3 seconds.
	if(secondspassed<2.7f)
	{
		if(GUI.Button(new Rect(Screen.width*0.3f,Screen.height*0.8f,Screen.width*0.4f,Screen.height*0.1f),"Change Stage",buttonStyle))
		{
		
	  		Application.LoadLevel("SelectStage");
		
		}
	}
	else
	{
		GUI.Box(new Rect(Screen.width*0.35f,Screen.height*0.6f,Screen.width,Screen.height*0.5f),"Loading...",style);

	}
}
void Start () 
{
	 
		// Reset on each load of this scene so the countdown starts from zero.
		secondspassed=0;


}

void Update () 
{
		secondspassed+=Time.deltaTime;
	if(secondspassed>3)
	{
			Application.LoadLevel("Game");
	}
 
 }
}

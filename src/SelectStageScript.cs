/*
 * Draws the stage menu on each GUI pass: a quit button, the saved coin total, and one button per
 * stage. An unlocked stage starts when clicked. A locked stage shows its price; when clicked with
 * enough coins, the price is deducted and the stage is marked unlocked before it starts. Starting
 * a stage saves Level 1, the world name and the stage index, then loads the LevelPass scene.
 */
using UnityEngine;

public class SelectStageScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	void OnGUI () {
				if (GUI.Button (new Rect (0, Screen.height -50, 100, 50), "Quit")) {
						Application.Quit ();
				}
		GUIStyle Coinlbl = new GUIStyle ();
		// Font sizes scale with screen width against a 720-pixel base, so a 1440-pixel-wide screen
		// gives 80.
		Coinlbl.fontSize = Screen.width *40/720;
		Coinlbl.normal.textColor = new Color (1,1,1);
		GUI.Box (new Rect (Screen.width*0.2f,Screen.height*0.05f,Screen.width,Screen.height*0.5f),"Coins: You have $" + PlayerPrefs.GetInt ("Coins"),Coinlbl);
		
		GUIStyle Selectlbl = new GUIStyle ();
		Selectlbl.fontSize = Screen.width *60/720;
		Selectlbl.normal.textColor = new Color (1,1,1);
		GUI.Box (new Rect (Screen.width*0.2f,Screen.height*0.35f,Screen.width,Screen.height*0.5f),"Select Stage:",Selectlbl);
		
				GUIStyle StageButtons = new GUIStyle (GUI.skin.button);	
				StageButtons.fontSize = Screen.width *30/720;
				StageButtons.normal.textColor = new Color (1, 1, 1);
		// Stage prices and the Kitchen and Road unlock flags are written again on every OnGUI
		// call.
		PlayerPrefs.SetInt("Road",1);
		PlayerPrefs.SetInt("KitchenCoins",0);
		PlayerPrefs.SetInt("RoadCoins",2000);
		PlayerPrefs.SetInt("FurnitureCoins",20000);
		PlayerPrefs.SetInt("GeometryCoins",200000);

		string[] stage = {"Kitchen","Road","Furniture","Geometry"};
		PlayerPrefs.SetInt("Kitchen",1);
		for (int i = 0; i < 4; i++) {
			if (PlayerPrefs.GetInt(stage[i],0) == 1) {
				// Buttons sit 12% of screen height apart, starting at 44%, so the fourth is at
				// 80%.
				if (GUI.Button (new Rect (Screen.width * 0.15f, Screen.height * (i * 0.12f+0.44f), Screen.width*0.7f, Screen.height*0.1f), stage [i] + " - Unlocked", StageButtons)) {
					PlayerPrefs.SetInt ("Level", 1);
					PlayerPrefs.SetString ("CurWorld", stage [i]);
					PlayerPrefs.SetInt ("StageNum", i);
					Application.LoadLevel ("LevelPass");
						}
					} else {
						if (GUI.Button (new Rect (Screen.width * 0.15f, Screen.height * (i * 0.12f+0.44f), Screen.width*0.7f, Screen.height*0.1f), stage [i] + " - Need "+ PlayerPrefs.GetInt(stage[i]+"Coins") + " Coins", StageButtons)) {
							// A click with too few coins does nothing.
							if(PlayerPrefs.GetInt ("Coins") >= PlayerPrefs.GetInt(stage[i]+"Coins"))
							{
							PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") - PlayerPrefs.GetInt(stage[i]+"Coins"));
							PlayerPrefs.SetInt ("Level", 1);
							PlayerPrefs.SetString ("CurWorld", stage [i]);
							PlayerPrefs.SetInt ("StageNum", i);
							PlayerPrefs.SetInt (stage [i], 1);
							Application.LoadLevel ("LevelPass");
							}
						}

				}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Runs one timed round of the twin-catching game: it spawns pairs of matching objects that fall
 * under level-dependent gravity, counts objects that leave the play area as misses, and awards
 * coins when two touches hit both copies of one kind. Start looks up the scene objects, hides them
 * all and fills activeObjs with the six for the stored world. Update then spawns, recycles, checks
 * the timer and touches, and moves the camera, while OnGUI draws the counters and the result.
 * Level, Coins, StageNum, CurWorld and ZoomOut are shared with other scenes through PlayerPrefs.
 */
using UnityEngine;

public class CameraUpdates : MonoBehaviour 
{

GameObject Apple1,Apple2,Cucumber1,Cucumber2,Tomato1,Tomato2,Pear1,Pear2,Car1,Car2,CarSkoda1,CarSkoda2,CarTrain1,CarTrain2;
GameObject Chair1,Chair2,ChairIKEA1,ChairIKEA2,ChairEFFEZETA1,ChairEFFEZETA2;
GameObject Cube1,Cube2,Capsule1,Capsule2,Sphere1,Sphere2;
/// <summary>
/// The six objects of the current world; in the named worlds index i and i+3 hold the two copies
/// that Update spawns together.
/// </summary>
GameObject[] activeObjs;
GameObject bgRoad, bgKitchen, bgFurniture;


int totalHits;
/// <summary>
/// timeleft counts down from 30 seconds, and the value 0.00123 marks that the round has ended and
/// stops the countdown. coinsTimeLeft is the remaining display time of the coin popup, set to 1.4
/// seconds on each match.
/// </summary>
float timeleft,coinsTimeLeft;
/// <summary>
/// Coins from the latest match; doubled for each further match made while the popup is still
/// showing.
/// </summary>
int addedCoins;
GUIText hitsMsg;
/// <summary>
/// Incremented each frame while the timer runs; its value modulo 3 picks which pair slot Update
/// tries to spawn.
/// </summary>
int framescounter;
/// <summary>
/// Seconds since the last spawn; a new pair is tried only once this passes 1.45.
/// </summary>
float lastactivationtime;
/// <summary>
/// Starts at 10; the value -1000 marks a failed round.
/// </summary>
int missesLeft;
/// <summary>
/// Seconds since the round ended, reset to 0 then; also the phase of the sine camera motion.
/// </summary>
float timecntr;
void OnGUI()
{
	// Cleared on every GUI pass, so no text written to this object stays on screen.
	hitsMsg.text=string.Empty;
	if(GUI.Button(new Rect(0,Screen.height-50,100,50),"Quit"))
	{
		Application.Quit();
	}
	if(GUI.Button(new Rect(0,0,100,50),"Restart Level"))
	{
		// Clearing ZoomOut makes the reloaded round start at the default camera distance; Level
		// stays the same.
		PlayerPrefs.SetFloat("ZoomOut",0);
		Application.LoadLevel("LevelPass");
	}
	if(GUI.Button(new Rect(Screen.width-100,Screen.height-50,100,50),"Restart Game"))
	{
		PlayerPrefs.SetInt("Level",1);
		Application.LoadLevel("LevelPass");
	}
	if(GUI.Button(new Rect(Screen.width-100,0,100,50),"Zoom Out"))
	{
		Camera.main.transform.Translate(0,0,-1);
		// The stored offset grows by -1 per press and Start replays it, so three presses put the
		// camera 3 units back after a reload.
		PlayerPrefs.SetFloat("ZoomOut",PlayerPrefs.GetFloat("ZoomOut")-1);
	}
	GUIStyle linestyle=new GUIStyle();
	// Font sizes scale with screen width against a 720-pixel base: at 1440 pixels wide this gives
	// 70.
	linestyle.fontSize=35*Screen.width/720;
	linestyle.normal.textColor=new Color(1,1,0.4f);
	string displaystr="Coins: $"+PlayerPrefs.GetInt("Coins");
	// 0.00123 is the round-over marker, so the countdown text is hidden once the round ends.
	if(timeleft!=0.00123f)
	{
		displaystr+="   Time left: "+timeleft.ToString("F")+"s";
	}
	GUI.Box(new Rect(Screen.width*0.13f,Screen.height*0.03f,Screen.width,Screen.height*0.1f),displaystr,linestyle);

	string missesstr="Misses: ";
	// One heart per remaining miss; once missesLeft is -1000 the loop does not run.
	for(int i=0;i<missesLeft;i++)
	{
		missesstr+="♥";
	}

	GUI.Box(new Rect(Screen.width*0.2f,Screen.height*0.92f,Screen.width,Screen.height*0.1f),missesstr,linestyle);

	GUIStyle style=new GUIStyle();
	style.fontSize=75*Screen.width/720;
	// Red and green step through 0 to 0.9 by 0.1 as framescounter advances, so the large text
	// flickers.
	style.normal.textColor=new Color((framescounter+coinsTimeLeft)%10*0.1f,(framescounter+coinsTimeLeft)%10*0.1f,0.4f);
	if(timeleft==0.00123f)
	{
		// Failure shows its message and resets Level to 1 on every GUI pass until the scene
		// reloads.
		if(missesLeft==-1000)
		{
			GUI.Box(new Rect(Screen.width*0.1f,Screen.height*0.45f,Screen.width,Screen.height*0.2f),"Failed, try again.",style);
			PlayerPrefs.SetInt("Level",1);
		}
		else
		{
			GUI.Box(new Rect(Screen.width*0.33f,Screen.height*0.45f,Screen.width,Screen.height*0.2f),"Well done!",style);
		}
	}

	if(coinsTimeLeft>0f)
	{
		// The popup shifts slightly downward as addedCoins%3 and the remaining popup time change.
		GUI.Box(new Rect(Screen.width*0.35f,Screen.height*0.3f+(addedCoins%3+coinsTimeLeft)*0.1f,Screen.width,Screen.height*0.2f),addedCoins+" coins!",style);
	}

}
bool touchedScreen;
void Start ()
{
		touchedScreen=false;
		// Replays the zoom-out offset saved by earlier presses of Zoom Out.
		Camera.main.transform.Translate(0,0,PlayerPrefs.GetFloat("ZoomOut"));
	totalHits=0;
	timeleft=30;
	missesLeft=10;
	hitsMsg=(GUIText)GameObject.Find("HitsMsg").GetComponent("GUIText");
	hitsMsg.fontSize=35*Screen.width/720;	
	if(PlayerPrefs.GetInt("Level")<30)
	{
		// Downward gravity grows by 2 per level: level 1 gives -9.8, level 5 gives -17.8. The
		// later level ranges add a sideways pull instead.
		Physics.gravity=new Vector3(0,-9.8f-(PlayerPrefs.GetInt("Level")-1)*2,0);
	}
	else if(PlayerPrefs.GetInt("Level")>30 && PlayerPrefs.GetInt("Level")<=60)
	{
		Physics.gravity=new Vector3(2.1f,-9.81f,0);
	}
	else if(PlayerPrefs.GetInt("Level")>60 && PlayerPrefs.GetInt("Level")<=60+30)
	{
		Physics.gravity=new Vector3(1f,-15.81f,1);
	}

	bgRoad=GameObject.Find("BackgroundPlaneRoad");
	bgKitchen=GameObject.Find("BackgroundPlaneKitchen");
	bgFurniture=GameObject.Find("BackgroundPlaneFurniture");

	// GameObject.Find only returns active objects, so every lookup must happen before the
	// SetActive(false) calls below hide them.
	Apple1=GameObject.Find("Apple1");
	Debug.Log("Found Apple? "+Apple1);
	Apple2=GameObject.Find("Apple2");
	Cucumber1=GameObject.Find("Cucumber1");
	Tomato1=GameObject.Find("Tomato1");
	Pear1=GameObject.Find("Pear1");

	Chair1=GameObject.Find("Chair1");
	ChairEFFEZETA1=GameObject.Find("ChairEffezeta1");
	ChairIKEA1=GameObject.Find("ChairIKEA1");

	Cube1=GameObject.Find("Cube1");
	Capsule1=GameObject.Find("Capsule1");
	Sphere1=GameObject.Find("Sphere1");



	Cucumber2=GameObject.Find("Cucumber2");
	Tomato2=GameObject.Find("Tomato2");
	Pear2=GameObject.Find("Pear2");
	
	Chair2=GameObject.Find("Chair2");
	ChairEFFEZETA2=GameObject.Find("ChairEffezeta2");
	ChairIKEA2=GameObject.Find("ChairIKEA2");
		

	Cube2=GameObject.Find("Cube2");
	Capsule2=GameObject.Find("Capsule2");
	Sphere2=GameObject.Find("Sphere2");

	CarSkoda1=GameObject.Find("CarSkoda1");
	CarTrain1=GameObject.Find("CarTrain1");
	Car1=GameObject.Find("Car1");

	CarSkoda2=GameObject.Find("CarSkoda2");
	CarTrain2=GameObject.Find("CarTrain2");
	Car2=GameObject.Find("Car2");

	Apple1.SetActive(false);
	Apple2.SetActive(false);
	Cucumber1.SetActive(false);
	Cucumber2.SetActive(false);
	Tomato1.SetActive(false);
	Tomato2.SetActive(false);
	Pear1.SetActive(false);
	Pear2.SetActive(false);

	CarSkoda1.SetActive(false);
	CarSkoda2.SetActive(false);
	Car1.SetActive(false);
	Car2.SetActive(false);
	CarTrain1.SetActive(false);
	CarTrain2.SetActive(false);

	Chair1.SetActive(false);
	Chair2.SetActive(false);
	ChairEFFEZETA1.SetActive(false);
	ChairEFFEZETA2.SetActive(false);
	ChairIKEA1.SetActive(false);
	ChairIKEA2.SetActive(false);

	Capsule1.SetActive(false);
	Capsule2.SetActive(false);
	Sphere1.SetActive(false);
	Sphere2.SetActive(false);
	Cube1.SetActive(false);
	Cube2.SetActive(false);

	bgKitchen.SetActive(false);
	bgFurniture.SetActive(false);
	bgRoad.SetActive(false);

	// Slots 0-2 take the first copy of each kind and slots 3-5 the second copy in the same order,
	// which is what lets Update pair slot i with slot i+3.
	activeObjs=new GameObject[6];
	Debug.Log("Setting activeobjs for "+PlayerPrefs.GetString("CurWorld"));
	switch(PlayerPrefs.GetString("CurWorld"))
	{
	case "Road":
		activeObjs[0]=CarSkoda1;
		activeObjs[1]=Car1;
		activeObjs[2]=CarTrain1;
		activeObjs[3]=CarSkoda2;
		activeObjs[4]=Car2;
		activeObjs[5]=CarTrain2;
		bgRoad.SetActive(true);
		break;
	case "Kitchen":
		activeObjs[0]=Cucumber1;
		activeObjs[1]=Tomato1;
		activeObjs[2]=Pear1;
		activeObjs[3]=Cucumber2;
		activeObjs[4]=Tomato2;
		activeObjs[5]=Pear2;
		bgKitchen.SetActive(true);
		break;
	case "Furniture":
		activeObjs[0]=ChairIKEA1;
		activeObjs[1]=ChairEFFEZETA1;
		activeObjs[2]=Chair1;
		activeObjs[3]=ChairIKEA2;
		activeObjs[4]=ChairEFFEZETA2;
		activeObjs[5]=Chair2;
		bgFurniture.SetActive(true);
		break;
	// The Geometry world turns on no background plane.
	case "Geometry":
		activeObjs[0]=Cube1;
		activeObjs[1]=Sphere1;
		activeObjs[2]=Capsule1;
		activeObjs[3]=Cube2;
		activeObjs[4]=Sphere2;
		activeObjs[5]=Capsule2;
		break;
	default:
		activeObjs[0]=Apple1;
		activeObjs[1]=Pear1;
		activeObjs[2]=Cucumber1;
		activeObjs[3]=Chair1;
		activeObjs[4]=ChairEFFEZETA1;
		activeObjs[5]=ChairIKEA1;
		break;
	}
}

void Update () 
{
	// A pair is tried at most once per 1.45 seconds; if either member of the chosen slot pair is
	// still active nothing spawns, and a later frame tries again.
	if(lastactivationtime>1.45f)
	{
		bool noFreePair=true;
		GameObject obj1=null,obj2=null;
		switch(framescounter%3)
		{
		case 0:
			if(!activeObjs[0].activeInHierarchy && !activeObjs[3].activeInHierarchy)
			{
				obj1=activeObjs[0];
				obj2=activeObjs[3];

				noFreePair=false;
			}
			break;
		case 1:
			if(!activeObjs[1].activeInHierarchy && !activeObjs[4].activeInHierarchy)
			{
				obj1=activeObjs[1];
				obj2=activeObjs[4];
				noFreePair=false;
			}
			break;
		case 2:
			if(!activeObjs[2].activeInHierarchy && !activeObjs[5].activeInHierarchy)
			{
				obj1=activeObjs[2];
				obj2=activeObjs[5];
				noFreePair=false;
			}
			break;
	}

	if(!noFreePair)
	{
		// The second copy starts 3 units above the first, and both get a random horizontal offset
		// of up to 0.25 each way.
		obj1.transform.position=new Vector3(-0f+(Random.value-0.5f)*0.5f,5+Random.value*0f,0+(Random.value-0.5f)*0.5f);
		obj2.transform.position=new Vector3(-0f+(Random.value-0.5f)*0.5f,8+Random.value*0f,0+(Random.value-0.5f)*0.5f);
		// Zeroing velocity drops any speed left over from the object's previous fall before it is
		// reused.
		obj1.transform.rigidbody.velocity=new Vector3(0,0,0);
		obj2.transform.rigidbody.velocity=new Vector3(0,0,0);
		obj1.transform.Rotate(Random.value*180,Random.value*180,Random.value*180);
		obj2.transform.Rotate(Random.value*180,Random.value*180,Random.value*180);
		obj1.transform.rigidbody.drag=0.6f;
		obj2.transform.rigidbody.drag=0.6f;
		obj1.SetActive(true);
		obj2.SetActive(true);
		lastactivationtime=0;
		}
	}
	for(int i=0;i<6;i++)
	{
		GameObject curObj=activeObjs[i];
		if(curObj.activeSelf)
		{
			// An object below -14 or above 100 is recycled; it counts as a miss only while the timer runs.
			if(curObj.transform.position.y<-14 || curObj.transform.position.y>100)
			{
				curObj.SetActive(false);
				if(missesLeft!=-1000 && timeleft!=0.00123f)
				{
					missesLeft--;
					// The point light's audio source serves as the miss sound.
					Light mylight=(Light)GameObject.Find("PointLight").GetComponent("Light");
					mylight.audio.Play();
				}
			}
		}
	}

	if(Input.GetKeyDown(KeyCode.Escape))
	{
		Application.LoadLevel("MainMenu");
	}

	// coinsTimeLeft keeps falling below zero, which both Update and OnGUI read as no popup
	// showing.
	coinsTimeLeft-=Time.deltaTime;
	lastactivationtime+=Time.deltaTime;
	if(timeleft!=0.00123f)
	{
		timeleft-=Time.deltaTime;
		framescounter++;
	}
	// The marker 0.00123 is positive, so this branch runs only once per round and advances Level
	// by one.
	if(timeleft<=0)
	{
		timecntr=0;
		timeleft=0.00123f;
		PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);

	}
	// Running out of misses also ends the round and sets the failure marker, which OnGUI turns
	// into a reset to level 1.
	if(missesLeft==0)
	{
		timeleft=0.00123f;
		timecntr=0;
		missesLeft=-1000; //Indicates a failure
	}
	if(timeleft==0.00123f)		
	{
		// Both endings wait 3 seconds, counted by timecntr from its reset, before the level screen
		// loads.
		if(timecntr>3)
		{
			Debug.Log("in if. timeleft is "+timeleft+"timecntr is "+timecntr);
			Application.LoadLevel("LevelPass");
		}
	}
	timecntr+=Time.deltaTime;




	// Camera motion is chosen by Level modulo several numbers, and more than one can match: level
	// 6 meets both %21==6 and %16==6, so it shifts sideways and turns. Each frame adds a step
	// scaled by sin(timecntr), so the camera sways back and forth.
	if(PlayerPrefs.GetInt("Level")%7==4)
	{
		Camera.main.transform.Translate(0,0,Mathf.Sin(timecntr)/120f*2);
	}
	if(PlayerPrefs.GetInt("Level")%21==5)
	{
		Camera.main.transform.Translate(0,Mathf.Sin(timecntr)/120f*2,0);
	}
	if(PlayerPrefs.GetInt("Level")%21==6)
	{
		Camera.main.transform.Translate(Mathf.Sin(timecntr)/120f/2*2,0,0);
	}
	if(PlayerPrefs.GetInt("Level")%16==6)
	{
		Camera.main.transform.Rotate(0,Mathf.Sin(timecntr)/24*2,0);
	}
	if(PlayerPrefs.GetInt("Level")%19==7)
	{
		Camera.main.transform.Translate(0,Mathf.Sin(timecntr)/120f*2,Mathf.Sin(timecntr)/120f*3);
	}
	if(PlayerPrefs.GetInt("Level")%22==8)
	{
		Camera.main.transform.Translate(Mathf.Sin(timecntr)/120f/2*3,0,Mathf.Sin(timecntr)/120f*3);
	}
	if(PlayerPrefs.GetInt("Level")%24==9)
	{
		Camera.main.transform.Translate(Mathf.Sin(timecntr)/120f/2*3,Mathf.Sin(timecntr)/120f,Mathf.Sin(timecntr)/120f*2);
	}
	if(PlayerPrefs.GetInt("Level")%23==10)
	{
		Camera.main.transform.Translate(0,0,Mathf.Sin(timecntr)/80f*2);
	}
	if(PlayerPrefs.GetInt("Level")%22==11)
	{
		Camera.main.transform.Rotate(Mathf.Sin(timecntr)/24,0,0);
	}
	if(PlayerPrefs.GetInt("Level")%21==12)
	{
		Camera.main.transform.Rotate(0,Mathf.Sin(timecntr)/24*2,0);
	}
	if(PlayerPrefs.GetInt("Level")%20==13)
	{
		Camera.main.transform.Rotate(0,Mathf.Sin(timecntr)/24,Mathf.Sin(timecntr)/24);
	}
	//Following are hard
	if(PlayerPrefs.GetInt("Level")%19==14)
	{
		Camera.main.transform.Rotate(0,Mathf.Sin(timecntr)/24,Mathf.Sin(timecntr)/24);
		Camera.main.transform.Translate(0,0,Mathf.Sin(timecntr)/320);
	}
	if(PlayerPrefs.GetInt("Level")%18==15)
	{
		Camera.main.transform.Rotate(Mathf.Sin(timecntr)/24,-Mathf.Sin(timecntr)/24,-Mathf.Sin(timecntr)/24);
	}
	if(PlayerPrefs.GetInt("Level")%17==16)
	{
		Camera.main.transform.Translate(0,0,Mathf.Sin(timecntr)/240);
		Camera.main.transform.Rotate(Mathf.Sin(timecntr)/24,-Mathf.Sin(timecntr)/24,-Mathf.Sin(timecntr)/24);
	}
	
	








	int touchCount=Input.touchCount;
	if(touchCount>=1)
	{
		touchedScreen=true;
	}
	// Touches that hit nothing leave these pointing at this script's own transform.
	Transform firstHit=transform;
	Transform secondHit=transform;
	if(touchCount==2)
	{
		// hitCounter advances only on touches whose ray hits a collider, so the first hit fills
		// firstHit even if the first touch hit nothing.
		int hitCounter=1;
		for(int i=0;i<touchCount;i++)
		{
			Touch curTouch=Input.GetTouch(i);
			Vector2 curpos=curTouch.position;

			Ray ray=Camera.main.ScreenPointToRay(curpos);
			RaycastHit hit=new RaycastHit();
			if(Physics.Raycast(ray,out hit))
			{
				Transform t=hit.transform;
		
				switch(hitCounter)
				{
					case 1:
						firstHit=t;
					break;
					case 2:
						secondHit=t;
					break;
				}
				hitCounter++;
			}
		}
		char[] chars={'1','2'};
		// TrimEnd strips every trailing '1' or '2', so Apple1 and Apple2 both reduce to Apple.
		string sbj1=firstHit.name.TrimEnd(chars);
		
		// Without braces the next if is the body of this one: a catch needs a listed kind on the
		// first hit and the same trimmed name on the second.
		if(sbj1.Equals("Cube") ||
		sbj1.Equals("Capsule") ||
		sbj1.Equals("Sphere") ||
		sbj1.Equals("Apple") ||
		sbj1.Equals("Armadillo") ||
		sbj1.Equals("Bird") ||
		sbj1.Equals("Black") ||
		sbj1.Equals("Camel") ||
		sbj1.Equals("Chair") ||
		sbj1.Equals("ChairEffezeta") ||
		sbj1.Equals("ChairIKEA") ||
		sbj1.Equals("Cow") ||
		sbj1.Equals("Cucumber") ||
		sbj1.Equals("Pear") ||
		sbj1.Equals("Tomato") ||
		sbj1.Equals("Car") ||
		sbj1.Equals("CarSkoda") ||
		sbj1.Equals("CarTrain") )
		if(firstHit.name.TrimEnd(chars).Equals(secondHit.name.TrimEnd(chars)))
		{
			// Both touches on the same object do not count as a catch.
			if(firstHit==secondHit)
			{
				return;
			}
			if(coinsTimeLeft<=0)
			{
				// The reward is Level times (StageNum+1) squared times 2: level 3 at StageNum 1
				// gives 3*2*2*2 = 24.
				addedCoins=PlayerPrefs.GetInt("Level")*(PlayerPrefs.GetInt("StageNum")+1)*(PlayerPrefs.GetInt("StageNum")+1)*2;
				coinsTimeLeft=1.4f;
				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+addedCoins);
			}
			else
			{
				coinsTimeLeft=1.4f;
				// A match within 1.4 seconds of the previous one doubles the reward, 24 then 48,
				// and restarts the popup timer.
				addedCoins*=2;
				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+addedCoins);
			
			}

			ParticleSystem part1=GameObject.Find("Particles1").particleSystem;
			ParticleSystem part2=GameObject.Find("Particles2").particleSystem;
			part1.gameObject.transform.position=firstHit.position;
			part2.gameObject.transform.position=secondHit.position;
			part1.Play();
			part2.Play();
			// The miss check skips inactive objects, so caught objects cost no miss, and their
			// slots become free for the next spawn.
			firstHit.gameObject.SetActive(false);
			secondHit.gameObject.SetActive(false);
			totalHits++;
			hitsMsg.audio.Play();
		}
	}
}
}

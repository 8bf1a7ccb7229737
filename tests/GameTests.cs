/*
 * Each test builds a real scene through Program.Register and Program.Do, then checks the three
 * places where the game's effects can be seen: PlayerPrefs, the scene name and Engine's screen
 * text and bodies. Tests use wait commands, which run Math.Round(seconds × 60) frames, so a time
 * in a test name becomes a frame count. Because every scene's objects live in Engine's static
 * lists, the constructor must reset that shared state before each test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from fresh PlayerPrefs and its own scene, built by the player's own builders,
// and drives it with the player's commands as a user does.
public class GameTests
{
	public GameTests()
	{
		// Only this state is reset; Engine.screen, touches and next carry over. They are cleared
		// on each frame or load anyway.
		PlayerPrefs.DeleteAll();
		Engine.quit = false;
		Engine.objects.Clear();
		// Clearing before Register removes scenes that a test added, such as the empty "1" below,
		// so later tests see that scene as missing again.
		Engine.scenes.Clear();
		Program.Register();
	}

	/// <summary>
	/// LoadLevel only records the name. The frame builds the scene at its end, and Run then adds
	/// one more frame, so Start and OnGUI have run before the test looks at the screen.
	/// </summary>
	static void Open(string scene)
	{
		Application.LoadLevel(scene);
		Program.Run(1);
	}

	static void OpenGame(int level, string world = "Kitchen", int stage = 0)
	{
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetString("CurWorld", world);
		PlayerPrefs.SetInt("StageNum", stage);
		Open("Game");
	}

	static string Shown => Program.Show();
	static string Scene => Application.loadedLevelName;
	/// <summary>
	/// Sorted by name, so a comparison doesn't depend on the order in which the builder made the
	/// objects.
	/// </summary>
	static string Bodies => string.Join(" ", Engine.Bodies().Select(b => b.name).OrderBy(n => n));
	static Transform MainCamera => Camera.main.transform;

	[Fact]
	public void MainMenuShowsHowToClearsZoomAndTapStartsLevelPass()
	{
		PlayerPrefs.SetFloat("ZoomOut", -3);
		Open("MainMenu");
		Assert.Contains("To catch twins, slide 2 fingers on the screen.", Shown);
		Assert.Contains("Designed and programmed by Jordan Sample", Shown);
		Assert.Equal(0f, PlayerPrefs.GetFloat("ZoomOut"));
		Program.Do("tap Main Camera");
		Assert.Equal("LevelPass", Scene);
	}

	[Fact]
	public void MainMenuQuitsOnEscapeAndStartsByItselfAfter150Seconds()
	{
		Open("MainMenu");
		// 149.9 s gives 8994 frames and 0.2 s gives 12 more, so the menu moves on between frame
		// 8994 and 9006, around the 150 s mark (9000 frames).
		Program.Do("wait 149.9");
		Assert.Equal("MainMenu", Scene);
		Program.Do("wait 0.2");
		Assert.Equal("LevelPass", Scene);
		Open("MainMenu");
		Program.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MainMenuKeepsASavedLevelAndSetsOneOnlyWhenNoneWasSaved()
	{
		// MainScreenPlane resets Level itself; held back here, the menu's own rule shows.
		foreach (var saved in new[] { 7, 0 })
		{
			PlayerPrefs.DeleteAll();
			if (saved > 0) PlayerPrefs.SetInt("Level", saved);
			Application.LoadLevel("MainMenu");
			// This frame only builds the menu. Deactivating the plane before the next frame keeps
			// its Start from ever running, because Engine.Behaviours skips inactive objects.
			Engine.Frame();
			GameObject.Find("MainScreenPlane").SetActive(false);
			Engine.Frame();
			Assert.Equal(saved > 0 ? saved : 1, PlayerPrefs.GetInt("Level"));
		}
	}

	[Fact]
	public void MainScreenPlaneResetsProgressAndTapStartsLevelPass()
	{
		PlayerPrefs.SetString("CurWorld", "Road");
		PlayerPrefs.SetInt("StageNum", 1);
		PlayerPrefs.SetInt("Level", 7);
		Open("MainMenu");
		Program.Do("tap MainScreenPlane");
		Assert.Equal("LevelPass", Scene);
		Assert.Equal("Kitchen", PlayerPrefs.GetString("CurWorld"));
		Assert.Equal(0, PlayerPrefs.GetInt("StageNum"));
		Assert.Contains("Stage: Kitchen | Level 1", Shown);
	}

	[Fact]
	public void StartButtonAsksForSceneOneWhichIsNotInTheBuild()
	{
		Open("MainMenu");
		Program.Do("tap StartButton");
		Assert.Equal("MainMenu", Scene);
		// An empty builder is enough to make "1" loadable; the second tap then reaches it.
		Engine.scenes["1"] = () => { };
		Program.Do("tap StartButton");
		Assert.Equal("1", Scene);
	}

	[Fact]
	public void LevelPassShowsStageAndLevelAndChangeStageOpensSelectStage()
	{
		PlayerPrefs.SetString("CurWorld", "Furniture");
		PlayerPrefs.SetInt("Level", 5);
		Open("LevelPass");
		Assert.Contains("Stage: Furniture | Level 5 | [Change Stage]", Shown);
		Program.Do("click Change Stage");
		Assert.Equal("SelectStage", Scene);
	}

	[Fact]
	public void LevelPassHidesChangeStageFrom2_7SecondsAndLoadsTheGameAfter3()
	{
		Open("LevelPass");
		Program.Do("wait 2.65");
		Assert.Contains("[Change Stage]", Shown);
		Program.Do("wait 0.1");
		Assert.DoesNotContain("[Change Stage]", Shown);
		Assert.Contains("Loading...", Shown);
		// By now the button isn't drawn, so GUI.Button never compares its label with the click and
		// the scene stays.
		Program.Do("click Change Stage");
		Assert.Equal("LevelPass", Scene);
		Program.Do("wait 0.25");
		Assert.Equal("Game", Scene);
		Program.Do("click Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SelectStageBuysALockedStageWhenCoinsReachItsPrice()
	{
		PlayerPrefs.SetInt("Coins", 20000);
		PlayerPrefs.SetInt("Level", 9);
		Open("SelectStage");
		Assert.Contains("Coins: You have $20000", Shown);
		Program.Do("click Furniture - Need 20000 Coins");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Furniture"));
		Assert.Equal("LevelPass", Scene);
		Assert.Contains("Stage: Furniture | Level 1", Shown);
		Assert.Equal(2, PlayerPrefs.GetInt("StageNum"));
	}

	[Fact]
	public void SelectStageKeepsALockedStageWithTooFewCoinsStartsRoadForFreeAndQuits()
	{
		PlayerPrefs.SetInt("Coins", 1999);
		Open("SelectStage");
		Program.Do("click Geometry - Need 200000 Coins");
		Assert.Equal("SelectStage", Scene);
		Assert.Equal(1999, PlayerPrefs.GetInt("Coins"));
		Assert.Contains("[Geometry - Need 200000 Coins]", Shown);
		Program.Do("click Quit");
		Assert.True(Engine.quit);
		// Engine.quit only ends Main's read loop, so Do still runs frames after Quit.
		Program.Do("click Road - Unlocked");
		Assert.Equal(1999, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("StageNum"));
		Assert.Contains("Stage: Road | Level 1", Shown);
	}

	[Fact]
	public void CatchingAPairAwardsCoinsAndTheyVanishWithParticlesAndASound()
	{
		OpenGame(1);
		// Seven seconds lets the dropped objects fall and land on the plane before they are
		// touched.
		Program.Do("wait 7");
		Assert.Equal("Cucumber1 Cucumber2 Pear1 Pear2 Tomato1 Tomato2", Bodies);
		Program.Do("touch Cucumber1 Cucumber2");
		Assert.Contains("Coins: $2 ", Shown);
		Assert.Contains("2 coins!", Shown);
		Assert.Equal("Pear1 Pear2 Tomato1 Tomato2", Bodies);
		Assert.True(GameObject.Find("Particles1").particleSystem.isPlaying);
		Assert.True(GameObject.Find("HitsMsg").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void CatchRewardDoublesWithin1_4SecondsAndOnlyAPairScores()
	{
		OpenGame(3, "Road", 1);
		Program.Do("wait 7");
		// Touching one object twice and touching two objects that are not a pair must both leave
		// Coins at 0 and Car1 in play.
		Program.Do("touch Car1 Car1");
		Program.Do("touch Car1 CarSkoda2");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Contains("Car1", Bodies);
		Program.Do("touch Car1 Car2");
		// 24 for the first pair; the next pair, caught straight away, earns 48. After a 1.5 s gap
		// the reward is back to 24, which places the window below 1.5 s.
		Assert.Equal(24, PlayerPrefs.GetInt("Coins"));
		Program.Do("touch CarSkoda1 CarSkoda2");
		Assert.Equal(24 + 48, PlayerPrefs.GetInt("Coins"));
		Program.Do("wait 1.5");
		Program.Do("touch CarTrain1 CarTrain2");
		Assert.Equal(24 + 48 + 24, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void LevelTimerEndsWithWellDoneRaisesLevelAndLoadsLevelPass()
	{
		OpenGame(1);
		Program.Do("wait 30.1");
		Assert.Contains("Well done!", Shown);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Program.Do("wait 2.8");
		Assert.Equal("Game", Scene);
		Program.Do("wait 0.4");
		Assert.Contains("Level 2", Shown);
	}

	[Fact]
	public void TenMissesFailTheLevelAndSetLevelBackToOneWhileTheTimerRuns()
	{
		// Sideways gravity on level 31 slides the objects off the floor.
		OpenGame(31);
		Program.Do("wait 7");
		// Once objects begin to slide off, at least one of the ten hearts is already gone.
		Assert.DoesNotContain("Misses: ♥♥♥♥♥♥♥♥♥♥", Shown);
		Assert.True(GameObject.Find("PointLight").GetComponent<AudioSource>().isPlaying);
		Program.Do("wait 7");
		Assert.Contains("Misses:  | Failed, try again.", Shown);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Program.Do("wait 2.5");
		Assert.Contains("Level 1", Shown);
		// Once the timer has run out, objects that drop out are no misses: with four hearts lost
		// before it and six objects out after it, the won level stays won.
		OpenGame(1);
		Program.Do("wait 7");
		// Dropping four bodies to y −20 before the timer ends costs four of the ten hearts,
		// leaving the six that the next assert expects.
		foreach (var body in Engine.Bodies().Take(4).ToList()) body.transform.position = new Vector3(0, -20, 0);
		Program.Do("wait 23.1");
		Assert.Contains("Misses: ♥♥♥♥♥♥ | Well done!", Shown);
		// These are moved after the timer has run out, so the level must still count as won with
		// Level at 2.
		foreach (var body in Engine.Bodies().ToList()) body.transform.position = new Vector3(0, -20, 0);
		Program.Do("wait 1");
		Assert.Contains("Well done!", Shown);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void ZoomOutIsKeptOverRestartGameAndEscapeOpensTheMenu()
	{
		OpenGame(5);
		Program.Do("click Zoom Out");
		// The camera starts at z −10. One Zoom Out saves −1 and moves it to −11, and the saved
		// value puts it back at −11 after the restart.
		Assert.Equal(-11f, MainCamera.position.z);
		Assert.Equal(-1f, PlayerPrefs.GetFloat("ZoomOut"));
		Program.Do("click Restart Game");
		Assert.Contains("Level 1", Shown);
		Program.Do("wait 3.1");
		Assert.Equal("Game", Scene);
		Assert.Equal(-11f, MainCamera.position.z);
		Program.Do("key Escape");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void RestartLevelClearsZoomAndQuitQuits()
	{
		OpenGame(5);
		PlayerPrefs.SetFloat("ZoomOut", -2);
		Program.Do("click Restart Level");
		Assert.Equal(0f, PlayerPrefs.GetFloat("ZoomOut"));
		Assert.Contains("Level 5", Shown);
		OpenGame(5);
		Program.Do("click Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelSetUpPicksTheStagesPairsBackgroundGravityAndSway()
	{
		OpenGame(5, "Furniture", 2);
		// Equal to three decimal places, since gravity is a float.
		Assert.Equal(-17.8f, Physics.gravity.y, 3);
		Assert.NotNull(GameObject.Find("BackgroundPlaneFurniture"));
		Assert.Null(GameObject.Find("BackgroundPlaneKitchen"));
		Program.Do("wait 7");
		Assert.Equal("Chair1 Chair2 ChairEffezeta1 ChairEffezeta2 ChairIKEA1 ChairIKEA2", Bodies);
		// The camera starts at y 4 in the builder, so any other value shows that the sway moved
		// it.
		Assert.NotEqual(4f, MainCamera.position.y);
	}

	[Theory]
	[InlineData(31, 2.1f, -9.81f, 0f)]
	[InlineData(61, 1f, -15.81f, 1f)]
	public void GravityTurnsSidewaysAboveLevel30AndLevel30KeepsIt(int level, float x, float y, float z)
	{
		OpenGame(level);
		// Loading level 30 after another level must leave that level's gravity in place, so the
		// assert checks the first level's vector.
		OpenGame(30);
		Assert.Equal(new Vector3(x, y, z), Physics.gravity);
	}

	[Theory]
	[InlineData("Road", "BackgroundPlaneRoad", "Car1 Car2 CarSkoda1 CarSkoda2 CarTrain1 CarTrain2")]
	[InlineData("Geometry", null, "Capsule1 Capsule2 Cube1 Cube2 Sphere1 Sphere2")]
	[InlineData("Moon", null, "Apple1 Chair1 ChairEffezeta1 ChairIKEA1 Cucumber1 Pear1")]
	public void StagePicksItsPairsAndBackground(string world, string background, string pairs)
	{
		OpenGame(1, world);
		// SingleOrDefault gives null when no background is active and throws when more than one
		// is, so each case checks for exactly one or none.
		var shown = new[] { "Road", "Kitchen", "Furniture" }.Select(b => "BackgroundPlane" + b).Where(b => GameObject.Find(b) != null);
		Assert.Equal(background, shown.SingleOrDefault());
		Program.Do("wait 7");
		Assert.Equal(pairs, Bodies);
		Assert.Equal(new Vector3(0, 4, -10), MainCamera.position);
	}

	[Fact]
	public void FloorPlaneSoundsOnEachLanding()
	{
		var stdout = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		OpenGame(1);
		Program.Do("wait 7");
		Console.SetOut(stdout);
		// Six bodies land on level 1, and each landing sends OnCollisionEnter to the plane, which
		// plays its sound once.
		Assert.Equal(6, output.ToString().Split('\n').Count(l => l == "(sound: Plane)"));
	}

	[Theory]
	[InlineData(1, 1f, 1f, 1f, 1f)]
	[InlineData(4, 255f / 256f, 162f / 256f, 253f / 256f, 1f)]
	[InlineData(7, 6f / 256f, 200f / 256f, 255f / 256f, 1f)]
	[InlineData(9, 6f / 256f, 162f / 256f, 100f / 256f, 0.4f)]
	public void FloorPlaneColourAndSizeByLevel(int level, float r, float g, float b, float scale)
	{
		OpenGame(level);
		var plane = GameObject.Find("Plane");
		Assert.Equal(new Color(r, g, b), plane.GetComponent<Renderer>().material.color);
		// Only x and y follow the level; z stays 1.
		Assert.Equal(new Vector3(scale, scale, 1), plane.transform.localScale);
	}
}

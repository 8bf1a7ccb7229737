// The console player: does Unity's part for the scripts in src/. It builds the scenes, runs the
// frames and turns the commands read from standard input into taps, touches, clicks and keys.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	// The pairs that CameraUpdates.Start finds by name, as NAME1 and NAME2.
	const string Pairs = "Apple Cucumber Tomato Pear Chair ChairEffezeta ChairIKEA Cube Capsule Sphere CarSkoda CarTrain Car";

	static GameObject Make(string name, params Type[] components)
	{
		var o = new GameObject(name);
		foreach (var c in components) o.AddComponent(c);
		return o;
	}

	// Registers a builder for each scene that the scripts load; blank objects, no art.
	public static void Register()
	{
		Engine.scenes["MainMenu"] = () =>
		{
			Make("Main Camera", typeof(Camera), typeof(MenuCameraScript));
			Make("MainScreenPlane", typeof(MainScreenPlaneScript));
			Make("StartButton", typeof(StartButton));
		};
		Engine.scenes["LevelPass"] = () => Make("Main Camera", typeof(Camera), typeof(LevelPassScript));
		Engine.scenes["SelectStage"] = () => Make("Main Camera", typeof(Camera), typeof(SelectStageScript));
		Engine.scenes["Game"] = () =>
		{
			Make("Main Camera", typeof(Camera), typeof(CameraUpdates)).transform.position = new Vector3(0, 4, -10);
			Make("HitsMsg", typeof(GUIText), typeof(AudioSource), typeof(HitsScript));
			Make("PointLight", typeof(Light), typeof(AudioSource));
			Make("Particles1", typeof(ParticleSystem));
			Make("Particles2", typeof(ParticleSystem));
			foreach (var background in new[] { "Road", "Kitchen", "Furniture" }) Make("BackgroundPlane" + background);
			Make("Plane", typeof(Collider), typeof(Renderer), typeof(AudioSource), typeof(PlaneScript));
			foreach (var pair in Pairs.Split())
			{
				Make(pair + 1, typeof(Rigidbody));
				Make(pair + 2, typeof(Rigidbody));
			}
		};
	}

	// Runs frames; when the last one loaded a scene, one more, so that the screen shows it.
	public static void Run(int frames)
	{
		bool loaded = false;
		for (int i = 0; i < frames; i++) loaded = Engine.Frame();
		if (loaded) Engine.Frame();
	}

	// One command: wait S, click LABEL, tap NAME, touch A B, key Escape.
	public static void Do(string line)
	{
		var words = line.Trim().Split(' ', 2);
		var arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "wait":
			Run((int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime));
			return;
		case "click":
			Engine.click = arg;
			break;
		case "tap":
			GameObject.Find(arg)?.SendMessage("OnMouseDown");
			break;
		case "touch":
			foreach (var o in arg.Split(' ').Select(GameObject.Find).Where(o => o != null))
			{
				var p = Camera.main.WorldToScreenPoint(o.transform.position);
				Engine.touches.Add(new Touch { position = new Vector2(p.x, p.y) });
			}
			break;
		case "key":
			Engine.keys.Add(Enum.Parse<KeyCode>(arg));
			break;
		default:
			Console.WriteLine("commands: wait S, click LABEL, tap NAME, touch A B, key Escape");
			return;
		}
		Run(1);
	}

	// The scene's name, what the screen shows, and the active objects with a Rigidbody.
	public static string Show() =>
		"[" + Application.loadedLevelName + "] " + string.Join(" | ", Engine.screen)
		+ "\n  bodies: " + string.Join(" ", Engine.Bodies().Select(b => b.name));

	public static void Main()
	{
		Register();
		Application.LoadLevel("MainMenu");
		Run(1);
		Console.WriteLine(Show());
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
		{
			Do(line);
			Console.WriteLine(Show());
		}
	}
}

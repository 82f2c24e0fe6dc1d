// The start program: it does Unity's part for the scripts and no more. It holds the build list
// (MainMenu, Nivel1 … Nivel10), builds each scene and the prefabs in code, types keys and axes,
// and shows the screen as text. Textures and clips are blank placeholders named for their use.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static GameObject eyeDropPrefab, explosionPrefab;

	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		Engine.Begin(Enumerable.Range(0, 11).Select(i => i == 0 ? ("MainMenu", (Action)MainMenu) : ("Nivel" + i, (Action)Level)).ToArray());
		eyeDropPrefab = Engine.TakeOut(Make("EyeDrop", "EyeDrop", 0, 0, 10, "eyedrop"));
		eyeDropPrefab.AddComponent<EyeDrop>();
		eyeDropPrefab.AddComponent<SphereCollider>().isTrigger = true;
		explosionPrefab = Engine.TakeOut(Make("Explosion", "Untagged", 0, 0, 20, "explosion"));
		Engine.resources["LevelsData"] = Engine.TakeOut(new GameObject("LevelsData"));
		Engine.resources["LevelsData"].AddComponent<LevelsLogic>();
		GameObject audio = Engine.resources["AudioPlayer"] = Engine.TakeOut(new GameObject("AudioPlayer"));
		audio.AddComponent<AudioSource>();
		AudioPlayer player = audio.AddComponent<AudioPlayer>();
		player.startContact = Clip("startContact");
		player.looseContact = Clip("looseContact");
		Engine.Load(0);
	}

	public static void Run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault())
		{
			case "press": Engine.pressed.Add(Enum.Parse<KeyCode>(word[1])); break;
			case "axis": Engine.axes[word[1]] = float.Parse(word[2], CultureInfo.InvariantCulture); break;
			case "wait":
				for (int i = (int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Engine.FRAME); i > 0 && !Engine.quit; i--)
					Engine.Frame();
				break;
			case "show": Show(); break;
			default: Console.WriteLine("commands: press Return|Escape, axis NAME VALUE, wait SECONDS, show"); break;
		}
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + ", background " + GameObject.Find("Main Camera").camera.backgroundColor);
		foreach (GameObject g in Engine.objects)
		{
			Renderer r = g.renderer;
			if (r == null || !r.enabled)
				continue;
			if (r is LineRenderer line)
				Console.WriteLine($"  line {line.positions[0]} to {line.positions[1]}, width {line.width:0.00}, colour {r.material.color}");
			else
				Console.WriteLine($"  {g.name} at {g.transform.position}, scale {g.transform.localScale}, rotation {g.transform.rotation}, colour {r.material.color}, texture {r.material.mainTexture}");
		}
		foreach (var (what, rect) in Engine.gui)
			Console.WriteLine($"  gui {what} at {rect}");
	}

	static void MainMenu()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("MainMenu").AddComponent<MainMenuScene>().backgroundSplash = new Texture2D { name = "splash" };
	}

	// One layout for all ten levels, created in the game's script execution order.
	static void Level()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("EyeDropGenerator").AddComponent<EyeDropGenerator>().eyeDropPrefab = eyeDropPrefab;
		GameObject directorObject = new GameObject("GameDirector");
		GameDirector director = directorObject.AddComponent<GameDirector>();
		director.barTexture = new Texture2D { name = "bar" };
		director.dropTexture = new Texture2D { name = "drop" };
		directorObject.AddComponent<LineRenderer>().material.color = new Color(1, 0.4f, 0.7f);
		LineCapsule capsule = directorObject.AddComponent<LineCapsule>();
		capsule.LineWidth = 2;
		capsule.start = Player(1, -100);
		capsule.target = Player(2, 100);
		GameObject elevator = Make("Elevator", "Untagged", 0, 200, 1, "elevator");
		ElevatorLogic exit = elevator.AddComponent<ElevatorLogic>();
		exit.growingColor = new Color(0.5f, 0.5f, 0.5f);
		exit.readyColor = new Color(1, 0.8f, 0);
		elevator.AddComponent<BoxCollider>();
		elevator.AddComponent<AudioSource>().clip = Clip("elevator");
		Make("LaunchPoint", "LaunchPoint", -250, 0, 1, null);
		Make("LaunchPoint", "LaunchPoint", 250, 0, 1, null);
		Make("LaunchPoint", "LaunchPoint", 0, -250, 1, null);
		GameObject block = Make("Block", "Block", 0, -80, 20, "block");
		block.AddComponent<BoxCollider>();
		director.destroyAtWin = new[] { block };
		GameObject trampoline = Make("Trampolin", "Untagged", -100, 150, 20, "trampoline");
		trampoline.transform.localScale = new Vector3(20, 2, 20);
		trampoline.AddComponent<Trampolin>();
		trampoline.AddComponent<BoxCollider>().isTrigger = true;
	}

	static Transform Player(int number, float x)
	{
		GameObject ball = Make("Player" + number, "Player", x, 0, 10, "ball");
		ball.AddComponent<PlayerLogic>().decLifeFactor = 0.05f;
		Movement movement = ball.AddComponent<Movement>();
		movement.SPEED = 50;
		movement.greeneye = new Texture2D { name = "greeneye" };
		movement.explosionPrefab = explosionPrefab;
		movement.childTextureObject = Make("Eye" + number, "Untagged", 0, 0, 10, "eye");
		movement.childTextureObject.transform.parent = ball.transform;
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<Rigidbody>().mass = 100;
		ball.AddComponent<AudioSource>().clip = Clip("pickup");
		return ball.transform;
	}

	static GameObject Make(string name, string tag, float x, float z, float size, string texture)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0, z);
		g.transform.localScale = new Vector3(size, size, size);
		if (texture != null)
			g.AddComponent<Renderer>().material.mainTexture = new Texture2D { name = texture };
		return g;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };
}

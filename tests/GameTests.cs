// Each job played through play/'s scenes and the stand-in's frame loop, with typed keys and axes.
// One class, so the tests run one at a time over the engine's one static world.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		Program.Start();
	}

	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 2000 && !condition(); i++)
			Do("wait 0.02");
		Assert.True(condition());
	}

	// Loads Nivel1 from the menu and waits out the 3 s countdown.
	static void Play() => Do("press Return", "wait 3.1");

	static void Link() => Do("axis Horizontal1 1", "axis Horizontal2 -1", "wait 0.6", "axis Horizontal1 0", "axis Horizontal2 0");

	// Holds player n's axes towards a point.
	static void Steer(int n, Vector3 target)
	{
		Vector3 way = (target - Player(n).transform.position).normalized;
		Do($"axis Horizontal{n} {way.x}", $"axis Vertical{n} {way.z}");
	}

	static GameObject Player(int n) => GameObject.Find("Player" + n);
	static GameDirector Director => GameObject.Find("GameDirector").GetComponent<GameDirector>();
	static LineRenderer Line => GameObject.Find("GameDirector").GetComponent<LineRenderer>();
	int Printed(string line) => output.ToString().Split('\n').Count(l => l == line);

	[Fact]
	public void MainMenuReturnStartsNivel1AndEscapeQuits()
	{
		Do("wait 0.02");
		Assert.Contains(Engine.gui, d => d.what == "label Pulsa INTRO para empezar");
		Do("press Return", "wait 0.02");
		Assert.Equal("Nivel1", Application.loadedLevelName);
		Program.Start();
		Do("press Escape", "wait 0.02");
		Assert.True(Engine.quit);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelStartsWithItsSingletonsNumberedPlayersAndCountdown()
	{
		Do("press Return", "wait 0.04");
		Assert.Equal(1, GameObject.Find("LevelsData").GetComponent<LevelsLogic>().currentLevel);
		Assert.NotNull(GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>());
		Assert.Equal(new short[] { 1, 2 }, new[] { 1, 2 }.Select(n => Player(n).GetComponent<PlayerLogic>().playerNumber));
		Assert.Equal("eye", GameObject.Find("Eye1").renderer.material.mainTexture.name);
		Assert.Equal("greeneye", GameObject.Find("Eye2").renderer.material.mainTexture.name);
		float planned = Enumerable.Range(0, Director.numEyedrops).Sum(i => Director.nextEyedropQuantity());
		Assert.Equal(Director.totalQuantity, planned, 2);

		Do("axis Horizontal1 1", "axis Vertical2 1", "wait 2.9");
		Assert.Equal(-100, Player(1).transform.position.x);
		Assert.Equal(GameDirector.START_PHASE, Director.getGameState());
		Do("wait 0.2");
		Assert.True(Player(1).transform.position.x > -100);
		Assert.True(Player(2).transform.position.z > 0);

		Program.Start();
		Do("press Return", "wait 0.1", "press Return", "wait 0.02");
		Assert.Equal(GameDirector.PLAYING, Director.getGameState());
	}

	[Fact]
	public void PlayersMoveRelativeToTheCameraAndTheEyeRolls()
	{
		Play();
		Transform ball = Player(1).transform, eye = GameObject.Find("Eye1").transform;
		Do("axis Horizontal1 1", "wait 0.02");
		Vector3 from = ball.position;
		Do("wait 0.02");
		float straight = Vector3.Distance(from, ball.position);
		from = ball.position;
		Do("axis Vertical1 1", "wait 0.02");
		Vector3 diagonal = ball.position - from;
		Assert.Equal(straight, diagonal.magnitude, 2);
		Assert.Equal(diagonal.x, diagonal.z, 3);
		Assert.Equal(ball.position.x, eye.position.x);
		float rolled = Math.Abs(eye.rotation.w);
		Assert.True(rolled < 0.99f);
		Do("axis Horizontal1 0", "axis Vertical1 0", "wait 1");
		Assert.True(Math.Abs(eye.rotation.w) > rolled);

		// The camera turned half round about Y turns "forward" to -z.
		GameObject.Find("Main Camera").transform.rotation = Quaternion.AngleAxisRadians(new Vector3(0, 1, 0), (float)Math.PI);
		float z = ball.position.z;
		Do("axis Vertical1 1", "wait 0.1");
		Assert.True(ball.position.z < z);
	}

	[Fact]
	public void LinkFillsTheMeterAndPartingDrainsIt()
	{
		Play();
		Do("axis Horizontal1 1", "axis Horizontal2 -1", "wait 0.4", "axis Horizontal1 0", "axis Horizontal2 0", "wait 0.1");
		Assert.Equal(1, Printed("sound startContact"));
		Assert.True(Line.enabled);
		float distance = Vector3.Distance(Player(1).transform.position, Player(2).transform.position), love = Director.love;
		Do("wait 0.02");
		Assert.Equal(love + Director.loveIncSpeed / (1 + distance), Director.love, 3);
		Assert.Equal((1 - distance / Director.MIN_DISTANCE) * 10, Line.width, 3);
		Color background = GameObject.Find("Main Camera").camera.backgroundColor;
		Assert.Equal(0.484375f + Director.love / 100 * (0.87109375f - 0.484375f), background.r, 3);

		Do("axis Horizontal1 -1", "axis Horizontal2 1", "wait 0.4", "axis Horizontal1 0", "axis Horizontal2 0");
		Assert.Equal(1, Printed("sound looseContact"));
		Assert.False(Line.enabled);
		love = Director.love;
		Do("wait 0.02");
		Assert.Equal(love - Director.loveDecSpeed, Director.love, 4);
		Until(() => Director.love <= 0);
		Do("wait 0.02");
		Assert.Equal(0, Director.love);
	}

	[Fact]
	public void BlockAcrossTheLinkDrainsTheMeterAndDarkensTheLine()
	{
		Play();
		Link();
		LineCapsule capsule = GameObject.Find("GameDirector").GetComponent<LineCapsule>();
		Color own = Line.material.color;
		Do("axis Vertical1 -1", "axis Vertical2 -1");
		Until(() => capsule.colliding);
		Do("axis Vertical1 0", "axis Vertical2 0");
		float love = Director.love;
		Do("wait 0.4");
		Assert.True(Director.love < love);
		Assert.Equal(own, Line.material.color);
		Do("wait 0.12");
		Assert.Equal(new Color(0.484375f, 0, 0.2734375f, 1), Line.material.color);

		Do("axis Vertical1 1", "axis Vertical2 1");
		Until(() => !capsule.colliding);
		Do("wait 0.4");
		Assert.NotEqual(own, Line.material.color);
		Do("wait 0.12");
		Assert.Equal(own, Line.material.color);
	}

	[Fact]
	public void LifeDrainsSpeedFollowsAndAtZeroTheBallExplodesAndTheLevelReloads()
	{
		Play();
		GameObject ball = Player(1);
		PlayerLogic logic = ball.GetComponent<PlayerLogic>();
		Do("wait 1");
		Assert.Equal(logic.initialSpeed + logic.life * logic.initialSpeed * 0.8f / 100, ball.GetComponent<Movement>().SPEED, 4);
		Until(() => logic.life <= 0);
		Assert.False(ball.renderer.enabled);
		Assert.False(GameObject.Find("Eye1").renderer.enabled);
		Assert.Contains(Engine.objects, g => g.name == "Explosion(Clone)" && Vector3.Distance(g.transform.position, ball.transform.position) == 0);
		Do("wait 2.9");
		Assert.Equal(1, Printed("scene Nivel1"));
		Do("wait 0.2");
		Assert.Equal(2, Printed("scene Nivel1"));
		Assert.NotSame(ball, Player(1));
		Assert.True(Player(1).renderer.enabled);
	}

	[Fact]
	public void EyeDropsAppearAtFreePointsAtMostTwoAndFeedThePlayerWhoTouchesThem()
	{
		Play();
		foreach (int n in new[] { 1, 2 })
			Player(n).GetComponent<PlayerLogic>().life = 100;
		Do("wait 4.8");
		Assert.Empty(GameObject.FindGameObjectsWithTag("EyeDrop"));
		Do("wait 0.3");
		GameObject first = GameObject.FindGameObjectsWithTag("EyeDrop").Single();
		first.GetComponent<EyeDrop>().toDestroy();
		Assert.Contains(GameObject.FindGameObjectsWithTag("Occupied"), p => Vector3.Distance(p.transform.position, first.transform.position) == 0);
		Until(() => GameObject.FindGameObjectsWithTag("EyeDrop").Length == 2);
		Do("wait 5.1");
		GameObject[] drops = GameObject.FindGameObjectsWithTag("EyeDrop");
		Assert.Equal(2, drops.Length);

		// Player 1 takes one drop as it is; player 2, nearly full, takes the other and is capped at 100.
		foreach (int n in new[] { 1, 2 })
		{
			EyeDrop drop = drops[n - 1].GetComponent<EyeDrop>();
			PlayerLogic logic = Player(n).GetComponent<PlayerLogic>();
			if (n == 2)
				logic.life = 99;
			float before = 0;
			while (drop)
			{
				before = logic.life;
				Steer(n, drop.transform.position);
				Do("wait 0.02");
			}
			Do($"axis Horizontal{n} 0", $"axis Vertical{n} 0");
			Assert.Equal(Math.Min(100, before - logic.decLifeFactor + drop.quantity), logic.life, 3);
			Assert.Equal(logic.initialSpeed * (1 + logic.life * 0.8f / 100), Player(n).GetComponent<Movement>().SPEED, 3);
			Assert.Equal("LaunchPoint", drop.launchPoint.tag);
		}
		Assert.Equal(100, Player(2).GetComponent<PlayerLogic>().life);
		Assert.Equal(2, Printed("sound pickup"));

		// A level with no free launch point switches life off: no drain and no bars.
		Program.Start();
		Do("press Return", "wait 0.02");
		foreach (GameObject point in GameObject.FindGameObjectsWithTag("LaunchPoint"))
			point.tag = "Untagged";
		Do("press Return", "wait 1");
		Assert.Equal(60, Player(1).GetComponent<PlayerLogic>().life);
		Assert.DoesNotContain(Engine.gui, d => d.what == "texture bar");
	}

	[Fact]
	public void FullMeterOpensTheElevatorWhichTakesBothPlayersToTheNextLevel()
	{
		Play();
		Do("axis Horizontal1 1", "axis Horizontal2 -1", "wait 1.2", "axis Horizontal1 0", "axis Horizontal2 0");
		GameObject elevator = GameObject.Find("Elevator");
		ElevatorLogic logic = elevator.GetComponent<ElevatorLogic>();
		Until(() => Director.love >= 100);
		Do("wait 0.04");
		Assert.True(elevator.transform.localScale.x >= 70 && elevator.transform.localScale.z >= 70);
		Assert.Equal(logic.readyColor, elevator.renderer.material.color);
		Assert.Equal(1, Printed("sound elevator"));
		Assert.False(GameObject.Find("Block"));
		Assert.False(Line.enabled);

		Movement[] movements = { Player(1).GetComponent<Movement>(), Player(2).GetComponent<Movement>() };
		// The camera turned half round: "down" drives them to the exit, and the roll onto it still goes there.
		GameObject.Find("Main Camera").transform.rotation = Quaternion.AngleAxisRadians(new Vector3(0, 1, 0), (float)Math.PI);
		Do("axis Vertical1 -1", "axis Vertical2 -1");
		Until(() => Application.loadedLevelName == "Nivel2");
		Assert.All(movements, m => Assert.True(m.onElevator && Vector3.Distance(m.transform.position, elevator.transform.position) <= 20));

		// After the tenth level comes the main menu.
		Engine.Load(10);
		Do("wait 0.02");
		GameObject.Find("LevelsData").GetComponent<LevelsLogic>().loadNextLevel();
		Do("wait 0.02");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TrampolineLaunchesAPlayerUpAndItComesBackDown()
	{
		Play();
		Transform ball = Player(1).transform;
		Do("axis Vertical1 1");
		Until(() => ball.position.y > 0);
		Do("axis Vertical1 0");
		float top = 0;
		Until(() => (top = Math.Max(top, ball.position.y)) > 0 && ball.position.y == 0);
		Assert.True(top > 40);
		Assert.Equal(-100, ball.position.x);
	}

	[Fact]
	public void HudDrawsEachLifeBarInProportionWithItsDropAndLabel()
	{
		Play();
		Do("wait 1");
		var bars = Engine.gui.Where(d => d.what == "texture bar").Select(d => d.rect).ToArray();
		float life1 = Player(1).GetComponent<PlayerLogic>().life, life2 = Player(2).GetComponent<PlayerLogic>().life;
		Assert.Equal(Screen.width * 0.1f, bars[0].x);
		Assert.Equal(Screen.width * 0.35f * life1 / 100, bars[0].width, 3);
		Assert.Equal(Screen.width * 0.9f, bars[1].x + bars[1].width, 3);
		Assert.Equal(Screen.width * 0.35f * life2 / 100, bars[1].width, 3);
		Assert.Equal(2, Engine.gui.Count(d => d.what == "texture drop"));
		Assert.Equal(new[] { "label PLAYER 1", "label PLAYER 2" }, Engine.gui.Where(d => d.what.StartsWith("label")).Select(d => d.what));
	}

	[Fact]
	public void EscapeInALevelQuits()
	{
		Play();
		Do("press Escape", "wait 0.02");
		Assert.True(Engine.quit);
		Assert.Equal(1, Printed("quit"));
	}
}

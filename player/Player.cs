// The Unity player's part for MonkeyPP: builds the three scenes with blank placeholders for art and sound,
// runs 60 frames a second of game time on typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	const	string	help		= "commands: wait S | mouse X Y | click | key Space|Escape|Menu|T|U | hold UpArrow|LeftArrow|RightArrow S";
	/// <summary>
	/// Screen size in pixels. With the camera's orthographic size of 15, the view spans 15 units up
	/// and down from centre and 15 * 480 / 800 = 9 units to either side.
	/// </summary>
	const	float	width		= 480;
	const	float	height		= 800;

	public static void Main ()
	{
		Open();
		Console.WriteLine(Screen());
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
			Console.WriteLine(Play(line));
	}

	public static void Open ()
	{
		Scene.levels["SplashScreen"]							= SplashScreen;
		Scene.levels["PingPong"]								= PingPong;
		Scene.levels["PPGameOver"]								= PPGameOver;
		Input.mousePosition										= new Vector3(width / 2, height / 2, 0);
		Scene.Load("SplashScreen");
	}

	public static string Play (string command)
	{
		// An empty or blank line leaves no words, so words[0] throws IndexOutOfRangeException and
		// the help text comes back.
		string[] words											= command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words[0])
			{
				case "wait":	Frames(Number(words[1]));														break;
				case "mouse":	Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); Frames(0);	break;
				// The button is down for one frame and up for the next, so GetMouseButtonDown and
				// then GetMouseButtonUp each see one edge.
				case "click":	Input.mouseButton = true; Frames(0); Input.mouseButton = false; Frames(0);			break;
				// Enum.Parse throws ArgumentException for a name KeyCode lacks. A key is held for
				// exactly one frame, since Frames(0) still runs one.
				case "key":		Hold(Enum.Parse<KeyCode>(words[1]), 0);											break;
				case "hold":	Hold(Enum.Parse<KeyCode>(words[1]), Number(words[2]));							break;
				default:		return help;
			}
		}
		catch (Exception fault) when (fault is IndexOutOfRangeException || fault is FormatException || fault is ArgumentException)
		{
			return help;
		}
		return Screen();
	}

	public static string Screen ()
	{
		Camera camera											= Camera.main;
		List<string> shown										= new List<string> { Scene.name };
		foreach (GameObject item in Scene.objects)
		{
			Vector3 position									= item.transform.position;
			Vector3 view										= position - camera.transform.position;
			TextMesh mesh										= item.GetComponent<TextMesh>();
			// A text counts only inside the camera's view, 9 units across and 15 up or down from
			// its centre, so texts placed at x -30 stay hidden until moved in.
			if (mesh != null && Math.Abs(view.x) <= camera.orthographicSize * width / height && Math.Abs(view.y) <= camera.orthographicSize)
				shown.Add(mesh.text);
			if (new[] { "BallPP", "paddleMain", "paddleComp", "splash" }.Contains(item.name))
				shown.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.0},{2:0.0} tilt {3:0}", item.name, position.x, position.y, item.transform.rotation.eulerAngles.z));
		}
		if (Scene.name == "PingPong")
			shown.Add("bricks computer " + GameObject.FindGameObjectsWithTag("brickComp").Length + " you " + GameObject.FindGameObjectsWithTag("brickUser").Length);
		return string.Join(" | ", shown);
	}

	static float Number (string word)
	{
		// Invariant culture, so "1.3" reads as 1.3 on any system; a bad number throws
		// FormatException, which Play turns into help.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Frames (float seconds)
	{
		// Frames are seconds * 60 rounded, with at least one: wait 1.3 runs 78 frames, while wait
		// 0 and mouse run 1.
		for (int frame = 0; frame < Math.Max(1, Math.Round(seconds * 60)); frame++)
			Scene.Frame();
	}

	static void Hold (KeyCode key, float seconds)
	{
		Input.keys.Add(key);
		Frames(seconds);
		// One more frame after the release lets GetKeyUp see the key leave, because lastKeys still
		// holds it from the frame before.
		Input.keys.Remove(key);
		Frames(0);
	}

	static void SplashScreen ()
	{
		MainCamera();
		new GameObject("SplashScreen").AddComponent<SplashScreen>();
		Button();
	}

	static void PingPong ()
	{
		MainCamera();
		PPController controller									= new GameObject("PPController").AddComponent<PPController>();
		controller.clickToStart									= Text("CLICK TO START", -30, 3);
		GameObject ball											= Box("BallPP", 0, 0, 0.5f, 0.5f);
		ball.AddComponent<Rigidbody>();
		BallPP play												= ball.AddComponent<BallPP>();
		play.gameScoreComp										= Text("", -5, 14.5f);
		play.gameScoreUser										= Text("", -5, -14.5f);
		play.highScorePP										= Text("", 4, -14.5f);
		play.userLives											= Text("Lives: 5", 4, 14.5f);
		play.speedPP											= Text("", 0, 14.5f);
		play.speededUpText										= Text("Speed: 1", -30, 1);
		play.userLivesText										= Text("Lives: 5", -30, -1);
		// These two rows and the splash are only templates: Scene.Prefab takes them and their
		// bricks out of the scene, and the Row calls below make the live bricks.
		play.brickRowComp										= Row("BrickComp", "brickComp", 12);
		play.brickRowUser										= Row("BrickUser", "brickUser", -12);
		play.particles_splash									= new GameObject("splash");
		play.particles_splash.AddComponent<TimedDestroy>();
		foreach (GameObject prefab in new[] { play.brickRowComp, play.brickRowUser, play.particles_splash })
			Scene.Prefab(prefab);
		for (int sound = 1; sound <= 11; sound++)
			typeof(BallPP).GetField("ballSound" + sound).SetValue(play, new AudioClip { name = "ballSound" + sound });
		Box("paddleMain", 0, -9, 2.5f, 0.4f).AddComponent<UserPaddlePP>();
		Box("paddleComp", 0, 9, 2.5f, 0.4f).AddComponent<PaddleComp>().target = ball.transform;
		Row("BrickComp", "brickComp", 12);
		Row("BrickUser", "brickUser", -12);
		Box("wallLeft", -8.5f, 0, 1, 28);
		Box("wallRight", 8.5f, 0, 1, 28);
		// At z 5 the z overlap with the ball at z 0 is (1 + 1) / 2 - 5 = -4, so Physics.Move never
		// bounces the ball off it, yet a ray along z still hits it.
		Box("background", 0, 0, 16, 28).transform.position.z	= 5;
	}

	static void PPGameOver ()
	{
		MainCamera();
		PPGameOver over											= new GameObject("PPGameOver").AddComponent<PPGameOver>();
		over.gameScorePP										= Text("", 0, 6);
		over.highScorePP										= Text("", 0, 4);
		over.youWinLosePP										= Text("", 0, 2);
		Button();
	}

	static void MainCamera ()
	{
		GameObject view											= new GameObject("Main Camera");
		view.tag												= "MainCamera";
		view.transform.position									= new Vector3(0, 0, -10);
		Camera camera											= view.AddComponent<Camera>();
		camera.orthographicSize									= 15;
		// With these sizes ScreenPointToRay moves 30 / 800 = 0.0375 units per pixel from centre:
		// mouse 240 293 gives y (293 - 400) * 0.0375 ≈ -4.01, inside the button at y -4.
		camera.pixelWidth										= width;
		camera.pixelHeight										= height;
	}

	static void Button ()
	{
		Box("PingPong", 0, -4, 6, 2).AddComponent<TextMesh>().text	= "PingPong";
	}

	static TextMesh Text (string text, float x, float y)
	{
		TextMesh mesh											= new GameObject(text).AddComponent<TextMesh>();
		mesh.text												= text;
		mesh.transform.position									= new Vector3(x, y, 0);
		return mesh;
	}

	static GameObject Box (string name, float x, float y, float width, float height)
	{
		GameObject box											= new GameObject(name);
		box.transform.position									= new Vector3(x, y, 0);
		box.transform.localScale								= new Vector3(width, height, 1);
		// Every box, walls, paddles, bricks and ball alike, gets a collider, so Physics.Move
		// bounces the ball off it and Raycast can hit it.
		box.AddComponent<Collider>();
		return box;
	}

	static GameObject Row (string name, string tag, float y)
	{
		GameObject row											= new GameObject(name + "Row");
		// Bricks at x -6, -3, 0, 3 and 6: five of them, 2.5 wide with 0.5 gaps.
		for (int x = -6; x <= 6; x += 3)
		{
			GameObject brick									= Box(name, x, y, 2.5f, 1);
			brick.tag											= tag;
			// Parenting to the row means removing the row also removes its bricks, and copying the
			// row copies them.
			brick.transform.parent								= row.transform;
		}
		return row;
	}
}

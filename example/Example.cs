// The start: it plays the host's part. It builds each scene's objects in code, as the scene file
// would, runs frames at a fixed step and takes typed commands, printing a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example
{
	public const float STEP = 1.0f / 32;
	const string USAGE = "usage: tap X Y | key K | wait S | size W H";

	static void Main(string[] args)
	{
		Start(args.Length == 2 ? int.Parse(args[0]) : 1024, args.Length == 2 ? int.Parse(args[1]) : 768);
		Console.WriteLine(USAGE);
		Console.WriteLine(Status());
		string line;
		while (null != (line = Console.ReadLine()))
		{
			Console.WriteLine(Command(line) ? Status() : USAGE);
		}
	}
	public static void Start(int width, int height)
	{
		Screen.SetResolution(width, height, false);
		Engine.scenes = new[] { "Room", "Loading", "Garden" };
		Engine.build = Build;
		Application.LoadLevel(0);
		// a frame to load it, one to start its objects
		Wait(2 * STEP);
	}
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		KeyCode key;
		if (3 == w.Length && "tap" == w[0] && !n.Any(float.IsNaN))
		{
			Input.Tap(n[0], n[1]);
		}
		else if (3 == w.Length && "size" == w[0] && !n.Any(float.IsNaN))
		{
			Screen.SetResolution((int)n[0], (int)n[1], false);
		}
		else if (2 == w.Length && "key" == w[0] && Enum.TryParse(char.IsDigit(w[1][0]) ? "Alpha" + w[1] : w[1].ToUpper(), out key))
		{
			Input.Press(key);
		}
		else if (2 == w.Length && "wait" == w[0] && n[0] >= 0)
		{
			Wait(n[0]);
			return true;
		}
		else
		{
			return false;
		}
		Wait(STEP);
		return true;
	}
	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / STEP); ++i)
		{
			Engine.Frame(STEP);
		}
	}

	public static string Status()
	{
		GameManager gm = GameManager.instance;
		string s = string.Format(CultureInfo.InvariantCulture, "level {0} progress {1} camera {2:0.##}",
			Application.loadedLevelName, gm.LevelProgress, Camera.main.transform.position.x);
		if (gm.player)
		{
			s += " | player " + Chara(gm.player) + (gm.player.IsFacingRight() ? " right" : " left");
		}
		foreach (GameObject pet in GameObject.FindGameObjectsWithTag("Pet"))
		{
			s += " | " + pet.name + " " + Chara(pet.GetComponent<PetController>());
		}
		if (gm.switchButtonController)
		{
			s += string.Format(" | switch {0} target {1}", gm.switchButtonController.gameObject.activeSelf ? "shown" : "hidden", gm.switchButtonController.target);
		}
		s += 0 < GameObject.FindGameObjectsWithTag("Popup").Length ? " | popup open" : "";
		return s + string.Concat(GUI.draws.Select(d => string.Format(CultureInfo.InvariantCulture, " | draw {0} {1},{2} {3}x{4}",
			d.texture, d.rect.x, d.rect.y, d.rect.width, d.rect.height)));
	}
	static string Chara(CharaController c)
	{
		PetController pet = c as PetController;
		string state = c.IsMoving() ? "walking" : c.IsIdle() ? "idle" : null != pet && pet.IsJumping() ? "jumping" : "acting";
		return string.Format(CultureInfo.InvariantCulture, "x {0:0.##} {1}{2}{3}", c.charaPosition, state,
			c.selectedMark.activeSelf ? " selected" : "", c.hintMark.activeSelf ? " hint" : "");
	}

	// The scenes: 0 Room, 1 Loading, 2 Garden. At the start, 100 screen pixels make one unit and
	// the screen's centre is (0, 0).
	public static void Build(int index)
	{
		GameObject cam = Obj("Main Camera", 0, 0);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 3.84f;
		cam.AddComponent<CameraController>();
		cam.AddComponent<SceneLoad>().splashTex = new Texture2D { name = "splash" };
		LevelManager level = Obj("LevelManager", 0, 0).AddComponent<LevelManager>();
		if (1 == index)
		{
			return;
		}
		PlayerController player = Chara<PlayerController>("Player", 0, 10, 1, 2);
		player.gameObject.AddComponent<Animator>();
		player.selectedMark.SetActive(true);
		if (2 == index)
		{
			level.nextLevel = "Room";
			Door(-4.8f);
			return;
		}
		GameObject controller = Obj("GameController", 0, 0);
		controller.tag = "GameController";
		GameManager gm = controller.AddComponent<GameManager>();
		gm.guiTexture = new Texture2D { name = "bar" };
		gm.cursorTex = new Texture2D { name = "cursor" };
		gm.enableShotcut = true;
		controller.AddComponent<HintManager>();
		level.nextLevel = "Garden";
		level.loadingScene = "Loading";
		Chara<PetController>("Cat", -2, 11, 0.8f, 0.8f).gameObject.AddComponent<SpriteRenderer>().sortingOrder = 1;
		Chara<PetController>("Dog", -3, 11, 0.8f, 0.8f).gameObject.AddComponent<SpriteRenderer>().sortingOrder = 2;
		ClickHandler sign = Obj("Sign", 3, 1, 9, 1, 1).AddComponent<ClickHandler>();
		sign.interactiveAnim = "Read";
		sign.targetPosOffset = 1;
		sign.doubleDirection = true;
		sign.activeRange = 0.5f;
		sign.popup = Obj("SignPopup", 0, 0);
		sign.popup.tag = "Popup";
		sign.popup.SetActive(false);
		ClickHandler box = Obj("Box", -1, 2, 9, 1, 1).AddComponent<ClickHandler>();
		box.lockOnFirstClick = true;
		box.onClick.AddListener(() => Debug.Log("The box opens"));
		ClickHandler bell = Obj("Bell", 1.5f, 2, 9, 1, 1).AddComponent<ClickHandler>();
		bell.needPlayerBeClose = false;
		bell.onClick.AddListener(GameManager.instance.EnablePet);
		bell.onClick.AddListener(GameManager.instance.EnableSwitchButton);
		bell.onClick.AddListener(GameManager.instance.PlaySwitchButtonAppearAnimation);
		Door(4.8f);
		PetClickHandler shelf = Obj("Shelf", -3, 2.5f, 15, 1, 0.5f).AddComponent<PetClickHandler>();
		shelf.landPos = new Vector2(-3, 2.5f);
		shelf.rightPosOffset = 0.5f;
		shelf.onClick.AddListener(() => Debug.Log("A pet is on the shelf"));
		// the UI moves with the camera
		GameObject button = Obj("SwitchButton", 4.5f, 3.2f, 5, 0.8f, 0.5f, cam.transform);
		button.AddComponent<SwitchButtonController>();
		button.AddComponent<AudioSource>();
		button.AddComponent<Animator>();
		Obj("RetryButton", -4.5f, 3.2f, 5, 0.8f, 0.5f, cam.transform).AddComponent<ClickHandler>().onClick
			.AddListener(() => GameManager.instance.ReloadCurrentLevel());
		Obj("HintButton", -3.5f, 3.2f, 5, 0.8f, 0.5f, cam.transform).AddComponent<ClickHandler>().onClick
			.AddListener(() => GameManager.instance.GetComponent<HintManager>().StartTimer());
	}
	static GameObject Obj(string name, float x, float y, int layer = 0, float w = 0, float h = 0, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.layer = layer;
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y);
		if (0 < w)
		{
			g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		}
		return g;
	}
	static T Chara<T>(string name, float x, int layer, float w, float h) where T : CharaController, new()
	{
		GameObject g = Obj(name, x, 0, layer, w, h);
		g.tag = 11 == layer ? "Pet" : "Player";
		T c = g.AddComponent<T>();
		c.selectedMark = Obj(name + "Selected", 0, 0);
		c.hintMark = Obj(name + "Hint", 0, 0);
		c.selectedMark.SetActive(false);
		c.hintMark.SetActive(false);
		return c;
	}
	// The player walks through it, past the limit, and leaves the level.
	static void Door(float x)
	{
		ClickHandler door = Obj("Door", x, 1, 9, 0.6f, 2).AddComponent<ClickHandler>();
		door.breakLimitation = true;
		door.onClick.AddListener(() => GameManager.instance.LeaveLevel());
	}
}

using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Unity's part: loads scene 0, runs the frames and turns typed commands into NGUI clicks and
/// presses, keys and touches.
/// </summary>
public static class Host
{
	private static readonly string[] uiNames = { "ReadyScreen", "Hint", "EndScreen", "NewRecord", "WatchVideoButton",
		"SettingsButton", "PointsLabel", "CreditsLabel", "CarsChooser", "Blur", "BackButton", "PlayButton",
		"UnlockButton", "RandomizeButton", "SettingsContainer", "LeftButton", "RightButton" };

	/// <summary>
	/// Starts the game as a launch does: scene 0 loads scene 1, which opens on the Ready screen.
	/// </summary>
	public static void launch()
	{
		Engine.Reset();
		Scenes.register();
		Application.LoadLevel(0);
		Engine.Run(0.1f);
	}

	/// <summary>
	/// Carries out one command and says what went wrong, or null.
	/// </summary>
	public static string command(string line)
	{
		string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		string arg = words.Length > 1 ? words[1] : "";
		switch (verb)
		{
			case "tap":
			case "hold":
			case "release":
				GameObject target = GameObject.Find(arg);
				if (target == null)
					return arg + " is not on screen";
				if (verb == "tap")
					target.SendMessage("OnClick", null);
				else
					target.SendMessage("OnPress", verb == "hold");
				Engine.Frame();
				return null;
			case "key":
				if (arg != "left" && arg != "right")
					return "key takes left or right";
				Input.SetKeyDown(arg == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
				Engine.Frame();
				return null;
			case "swipe":
				float dx = float.Parse(arg, CultureInfo.InvariantCulture);
				touch(TouchPhase.Began, 400);
				touch(TouchPhase.Moved, 400 + dx);
				touch(TouchPhase.Ended, 400 + dx);
				return null;
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return null;
			default:
				return "commands: tap NAME, hold NAME, release NAME, key left|right, swipe DX, wait SECONDS, quit";
		}
	}

	private static void touch(TouchPhase phase, float x)
	{
		Input.SetTouches(new Touch { phase = phase, position = new Vector2(x, 300) });
		Engine.Frame();
	}

	/// <summary>
	/// What the screen shows: state, labels, the UI objects on screen and the car.
	/// </summary>
	public static string screen()
	{
		List<string> lines = new List<string>();
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		lines.Add("state " + gameManager.getState() + " | points " + label("PointsLabel") + " | record " + label(GameObject.Find("RecordLabel") != null ? "RecordLabel" : "EndRecordLabel")
			+ " | credits " + label("CreditsLabel") + " | price " + label("UnlockButton"));
		List<string> shown = new List<string>();
		foreach (string name in uiNames)
			if (GameObject.Find(name) != null)
				shown.Add(name);
		lines.Add("shown: " + string.Join(" ", shown));
		GameObject chooser = GameObject.Find("CarsChooser");
		if (chooser != null)
			lines.Add("chooser: car " + chooser.GetComponent<CarsTouchSwipe>().getSelectedCarNumber() + " at x "
				+ chooser.transform.localPosition.x.ToString("0.0", CultureInfo.InvariantCulture));
		if (GameObject.Find("SettingsContainer") != null)
			lines.Add("settings: " + label("ShadowsOption") + ", " + label("SoundOption") + ", " + label("MusicOption"));
		Transform car = GameObject.Find("Player").transform;
		PlayerVisuals model = car.GetComponentsInChildren<PlayerVisuals>()[0];
		lines.Add("car " + model.gameObject.name.Replace("(Clone)", "") + " at " + car.position + " heading "
			+ car.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) + ", colour " + colour(model.renderer.materials[0].color));
		return string.Join("\n", lines);
	}

	private static string label(string name)
	{
		GameObject o = GameObject.Find(name);
		return o == null ? "-" : o.GetComponent<UILabel>().text;
	}

	private static string colour(Color c)
	{
		if (c.Equals(Color.white))
			return "white";
		if (c.Equals(Color.grey))
			return "grey";
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", c.r, c.g, c.b);
	}
}

// The start: plays the engine's and the camera's part for the scene FinalScene, whose file is not
// written. It builds the scene's objects in code, reads one frame a line from standard input and
// prints one line a frame of what the screen shows and plays.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// The scene FinalScene with the frames that drive it, each half a second after the one before.
/// </summary>
public class Program
{
	/// <summary>Each card's TrackableName, and the model that it carries.</summary>
	public static readonly string[,] Cards =
	{
		{ "unitychan", "UnityChanTest" }, { "goblin", "GoblinTest" }, { "golem", "golem" }, { "amanda", "amanda" },
		{ "samurai", "samurai" }, { "lionMonsterCard", "LionMonster" }, { "warriorPrincessCard", "WarriorPrincess" },
		{ "cyberCard", "CyberSoldier" }, { "cowboyCard", "Cowboy" }, { "assasianCard", "assassin" }
	};

	private static readonly string[] SourceNames = { "noise1", "noise2", "initial", "music" };

	public multicheck game;
	private GameObject panel;
	private GameObject button;
	private readonly Dictionary<string, ImageTargetBehaviour> cards = new Dictionary<string, ImageTargetBehaviour>();

	public Program()
	{
		Time.time = 0;
		Application.quitAsked = false;
		Build();
	}

	/// <summary>Drops the open scene, builds FinalScene anew and runs its Start.</summary>
	private void Build()
	{
		GameObject.scene.Clear();
		Application.levelAsked = null;
		GameObject manager = new GameObject("GameManager");
		foreach (string source in SourceNames)
		{
			manager.AddComponent<AudioSource>();
		}
		game = manager.AddComponent<multicheck>();
		game.Images = new Image[] { new GameObject("IconLeft").AddComponent<Image>(), new GameObject("IconRight").AddComponent<Image>() };

		cards.Clear();
		for (int i = 0; i < Cards.GetLength(0); i++)
		{
			ImageTargetBehaviour card = new GameObject(Cards[i, 0] + "Target").AddComponent<ImageTargetBehaviour>();
			card.TrackableName = Cards[i, 0];
			GameObject model = new GameObject(Cards[i, 1]);
			model.AddComponent<Animator>();
			model.transform.parent = card.transform;
			cards[Cards[i, 0]] = card;
		}

		panel = new GameObject("PanelHealthBar");
		new GameObject("SliderCard1").AddComponent<Slider>().value = 100;
		new GameObject("SliderCard2").AddComponent<Slider>().value = 100;
		button = new GameObject("repeatButton");
		manager.SendMessage("Start");
	}

	/// <summary>
	/// Takes one frame: the cards in view at their places (card@x), blank for none, and the words
	/// escape, replay and exit. Runs Update and returns what the screen shows and plays.
	/// </summary>
	public string Frame(string line)
	{
		Time.time += 0.5f;
		Input.keysDown.Clear();
		List<TrackableBehaviour> inView = TrackerManager.Instance.GetStateManager().inView;
		inView.Clear();
		bool replay = false;
		bool exit = false;
		foreach (string word in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = word.Split('@');
			ImageTargetBehaviour card;
			float x;
			if (word == "escape")
			{
				Input.keysDown.Add(KeyCode.Escape);
			}
			else if (word == "replay")
			{
				replay = true;
			}
			else if (word == "exit")
			{
				exit = true;
			}
			else if (parts.Length == 2 && cards.TryGetValue(parts[0], out card) && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			{
				card.transform.position = new Vector3(x, 0, 0);
				inView.Add(card);
			}
			else
			{
				Console.Error.WriteLine("unknown: " + word);
			}
		}

		if (replay && button.activeSelf)
		{
			game.reloadApp();
		}
		if (exit)
		{
			game.exitApp();
		}
		game.gameObject.SendMessage("Update");
		if (Application.levelAsked == "FinalScene")
		{
			Build();
		}
		return Screen();
	}

	private string Screen()
	{
		List<string> shown = new List<string> { "t=" + Time.time.ToString(CultureInfo.InvariantCulture) };
		for (int i = 0; i < Cards.GetLength(0); i++)
		{
			Animator animator = GameObject.Find(Cards[i, 1]).GetComponent<Animator>();
			if (animator.enabled)
			{
				shown.Add(Cards[i, 1] + ":" + animator.GetInteger("AnimationNo"));
			}
		}
		shown.Add("| icons " + SpriteName(game.Images[0]) + " " + SpriteName(game.Images[1]));
		shown.Add(panel.activeSelf ? "| panel on " + GameObject.Find("SliderCard1").GetComponent<Slider>().value + " " + GameObject.Find("SliderCard2").GetComponent<Slider>().value : "| panel off");
		shown.Add(button.activeSelf ? "| button on" : "| button off");
		shown.Add("| playing");
		AudioSource[] sources = game.GetComponents<AudioSource>();
		bool silent = true;
		for (int i = 0; i < sources.Length; i++)
		{
			if (sources[i].isPlaying)
			{
				shown.Add(SourceNames[i] + ":" + sources[i].clip.name);
				silent = false;
			}
		}
		if (silent)
		{
			shown.Add("none");
		}
		return string.Join(" ", shown);
	}

	private static string SpriteName(Image image)
	{
		return image.sprite == null ? "-" : image.sprite.name;
	}

	public static void Main()
	{
		Program program = new Program();
		string line;
		while (!Application.quitAsked && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(program.Frame(line));
		}
	}
}

/*
 * Checks what multicheck does in the scene Program builds, by feeding lines to Program.Frame and
 * reading the objects back through GameObject.Find and the components. Each test makes a new
 * Program, whose constructor sets Time.time to 0 and clears the static scene list, so tests don't
 * see each other's objects or clock. Frames advance Time.time by 0.5, so a frame count gives the
 * time: the third frame of a test runs at 1.5.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>
/// The nine jobs, and the rules they rest on, through multicheck in the scene that the start builds.
/// Frames are half a second apart; every animation state and every clip lasts one second.
/// </summary>
public class GameTests
{
	/// <summary>
	/// GameObject.Find sees only active objects, so this throws on a hidden or absent model rather
	/// than returning null.
	/// </summary>
	private static Animator Model(string name)
	{
		return GameObject.Find(name).GetComponent<Animator>();
	}

	private static float Health(string slider)
	{
		return GameObject.Find(slider).GetComponent<Slider>().value;
	}

	[Fact]
	public void StartHidesPanelAndButtonLoadsArtBindsSourcesAndStopsAnimators()
	{
		Program program = new Program();
		multicheck game = program.game;

		// Find returns null for an object that is there but inactive, so these two checks mean
		// that Start hid the panel and the button.
		Assert.Null(GameObject.Find("PanelHealthBar"));
		Assert.Null(GameObject.Find("repeatButton"));
		Assert.Equal("SteveCombsFuckOff", game.AudioList[0].name);
		Assert.All(game.AudioList, Assert.NotNull);
		Assert.Equal("assasianIcon", game.ImageList[9].name);
		Assert.All(game.ImageList, Assert.NotNull);
		// Build adds the four sources in SourceNames order, so this pins each named field to its
		// place in that order.
		Assert.Equal(new[] { game.noise1, game.noise2, game.initial, game.music }, game.GetComponents<AudioSource>());
		for (int i = 0; i < 10; i++)
		{
			Assert.False(Model(Program.Cards[i, 1]).enabled);
		}
	}

	[Fact]
	public void TrackedCardsRunTheirAnimatorsAndFillTheSlotsInOrder()
	{
		Program program = new Program();

		// Goblin and golem are rows 1 and 2 of Cards, and the icons are expected in the order the
		// words are given.
		program.Frame("goblin@0 golem@20");
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal(i == 1 || i == 2, Model(Program.Cards[i, 1]).enabled);
		}
		Assert.Equal("GoblinIcon", program.game.Images[0].sprite.name);
		Assert.Equal("GolemIcon", program.game.Images[1].sprite.name);

		// With goblin gone, golem moves from the right slot into the left one.
		program.Frame("golem@20");
		Assert.False(Model("GoblinTest").enabled);
		Assert.Equal("GolemIcon", program.game.Images[0].sprite.name);
	}

	[Fact]
	public void OneCardPlaysTheSongAndDancesANewDanceOnceTheStateHasPassed()
	{
		Program program = new Program();
		GameObject samurai = GameObject.Find("samurai");
		samurai.transform.localPosition = new Vector3(1, 2, 3);
		samurai.transform.localRotation = Quaternion.Euler(0, 90, 0);

		// The first frame runs at t=0.5; the model's own offset and turn are expected to be reset
		// to zero.
		program.Frame("samurai@0");
		Assert.True(program.game.music.isPlaying);
		Assert.Same(program.game.AudioList[0], program.game.music.clip);
		Assert.Null(GameObject.Find("PanelHealthBar"));
		Assert.InRange(Model("samurai").GetInteger("AnimationNo"), 0, 2);
		Assert.Equal(Vector3.zero, samurai.transform.localPosition);
		Assert.Equal(Quaternion.identity, samurai.transform.localRotation);

		// The hand-set value 7 is expected to survive the frame at t=1.0 and to be replaced at
		// t=1.5, one state length after the dance was chosen.
		Model("samurai").SetInteger("AnimationNo", 7);
		program.Frame("samurai@0");
		Assert.Equal(7, Model("samurai").GetInteger("AnimationNo"));
		program.Frame("samurai@0");
		Assert.InRange(Model("samurai").GetInteger("AnimationNo"), 0, 2);
	}

	[Fact]
	public void TwoCardsFarApartFaceEachOtherAndDanceTogetherWithTheMusicGoingOn()
	{
		Program program = new Program();
		// Unitychan comes first, so it takes the left slot, and goblin's value of 7 shows that the
		// shared dance overwrites it.
		program.Frame("unitychan@0");
		Model("GoblinTest").SetInteger("AnimationNo", 7);
		for (int i = 0; i < 3; i++)
		{
			// At 12 apart the cards dance; the fight tests use 8 apart.
			program.Frame("unitychan@0 goblin@12");
		}

		int dance = Model("UnityChanTest").GetInteger("AnimationNo");
		Assert.InRange(dance, 0, 2);
		Assert.Equal(dance, Model("GoblinTest").GetInteger("AnimationNo"));
		Assert.True(program.game.music.isPlaying);
		// A 90 degree turn about y has y = sin 45° ≈ 0.7071, which matches LookAt for a target 12
		// along +x; goblin looks back at -90 degrees.
		Assert.Equal(0.7071f, GameObject.Find("UnityChanTest").transform.rotation.y, 3);
		Assert.Equal(-0.7071f, GameObject.Find("GoblinTest").transform.rotation.y, 3);
	}

	[Fact]
	public void CloseCardsFightWithTheSecondSideHeldBackWhileTheIntroPlays()
	{
		Program program = new Program();
		multicheck game = program.game;
		program.Frame("unitychan@0");

		program.Frame("unitychan@0 goblin@8");
		Assert.False(game.music.isPlaying);
		Assert.NotNull(GameObject.Find("PanelHealthBar"));
		Assert.True(game.initial.isPlaying);
		Assert.Same(game.AudioList[1], game.initial.clip);
		Assert.False(game.noise1.isPlaying);
		Assert.InRange(Model("UnityChanTest").GetInteger("AnimationNo"), 4, 6);
		// A first hit is expected to take 1 to 7 points at the coefficients Start leaves.
		Assert.InRange(Health("SliderCard2"), 93, 99);
		Assert.Equal(100, Health("SliderCard1"));

		program.Frame("unitychan@0 goblin@8");
		Assert.Equal(100, Health("SliderCard1"));

		// The intro started at t=1.0 and lasts one second; isPlaying needs Time.time < started +
		// length, so at t=2.0 it is false.
		program.Frame("unitychan@0 goblin@8");
		Assert.False(game.initial.isPlaying);
		Assert.InRange(Health("SliderCard1"), 93, 99);
		Assert.InRange(Model("GoblinTest").GetInteger("AnimationNo"), 4, 6);
		// The noise clips are expected to come from AudioList indices 2 to 8.
		Assert.InRange(Array.IndexOf(game.AudioList, game.noise1.clip), 2, 8);
		Assert.InRange(Array.IndexOf(game.AudioList, game.noise2.clip), 2, 8);
		Assert.True(game.noise1.isPlaying && game.noise2.isPlaying);
	}

	/// <summary>
	/// After a first hit at coefficient 1, both sides hit in the same frame with these coefficients.
	/// </summary>
	[Theory]
	[InlineData(100, 1, 8, 9)]
	[InlineData(1, 100, 9, 8)]
	[InlineData(100, 100, 9, 9)]
	public void AFightEndsInWinAndLoseOrBothLoseWithHealthClampedAndTheReplayButtonShown(int coef1, int coef2, int first, int second)
	{
		Program program = new Program();
		program.Frame("unitychan@0");
		program.Frame("unitychan@0 goblin@8");
		// The coefficients are set after the first hit, so the fight ends on the exchange at
		// t=2.0; the rows show 9 for each side at zero health and 8 for a side still standing.
		program.game.coef1 = coef1;
		program.game.coef2 = coef2;
		program.Frame("unitychan@0 goblin@8");
		Assert.Null(GameObject.Find("repeatButton"));

		program.Frame("unitychan@0 goblin@8");
		Assert.Equal(first, Model("UnityChanTest").GetInteger("AnimationNo"));
		Assert.Equal(second, Model("GoblinTest").GetInteger("AnimationNo"));
		Assert.Equal(0, Math.Min(Health("SliderCard1"), Health("SliderCard2")));
		Assert.NotNull(GameObject.Find("repeatButton"));
	}

	[Fact]
	public void NoCardStopsAllSoundsAndTheSongStartsAgainWhenACardComesBack()
	{
		Program program = new Program();
		program.Frame("unitychan@0");
		for (int i = 0; i < 3; i++)
		{
			program.Frame("unitychan@0 goblin@8");
		}

		program.Frame("");
		Assert.DoesNotContain(program.game.GetComponents<AudioSource>(), source => source.isPlaying);
		program.Frame("goblin@0");
		Assert.True(program.game.music.isPlaying);
		Assert.Null(GameObject.Find("PanelHealthBar"));
		program.Frame("");
		program.Frame("goblin@0");
		Assert.True(program.game.music.isPlaying);
	}

	[Fact]
	public void ReplayReloadsTheSceneWithFullHealthAndHiddenPanelAndButton()
	{
		Program program = new Program();
		// With coef1 at 100 the first hit ends the fight and shows the button; Frame calls
		// reloadApp only while the button is active.
		program.game.coef1 = 100;
		program.Frame("unitychan@0");
		program.Frame("unitychan@0 goblin@8");

		program.Frame("replay");
		Assert.Null(GameObject.Find("PanelHealthBar"));
		Assert.Null(GameObject.Find("repeatButton"));
		// The rebuilt scene has new sliders, so Find returns the full-health one.
		Assert.Equal(100, Health("SliderCard2"));

		program.Frame("unitychan@0");
		program.Frame("unitychan@0 goblin@8");
		Assert.InRange(Health("SliderCard2"), 93, 99);
	}

	[Theory]
	[InlineData("escape")]
	[InlineData("exit")]
	public void EscapeOrTheExitButtonEndsThePlayer(string word)
	{
		TextWriter output = new StringWriter();
		Console.SetIn(new StringReader("unitychan@0\n" + word + "\nunitychan@0\n"));
		Console.SetOut(output);
		// Main checks quitAsked before reading each line, so the third line is never read and only
		// two lines are printed.
		Program.Main();

		Assert.Equal(2, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
	}

	[Fact]
	public void ATrackableThatIsNoImageTargetIsNotCountedAsACard()
	{
		Program program = new Program();
		program.Frame("unitychan@0");
		TrackableBehaviour marker = new GameObject("marker").AddComponent<TrackableBehaviour>();
		marker.TrackableName = "goblin";
		TrackerManager.Instance.GetStateManager().inView.Clear();
		TrackerManager.Instance.GetStateManager().inView.Add(marker);

		// Update is sent directly, not through Frame, because Frame would clear inView and reject
		// the marker; Time.time also stays at 0.5.
		program.game.gameObject.SendMessage("Update");
		Assert.True(Model("GoblinTest").enabled);
		Assert.False(program.game.music.isPlaying);
		Assert.Equal("UnityChanIcon", program.game.Images[0].sprite.name);
	}
}

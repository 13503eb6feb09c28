/*
 * Drives an augmented-reality card game. Each frame it asks Vuforia which image targets are
 * tracked, turns on the Animator of each matching character model and switches the rest off. With
 * one card in view the character dances to music. With two cards, both models turn to face each
 * other: they dance together when far apart and fight when close. A fight subtracts random damage
 * from a two-entry health array on per-fighter timers, updates the sliders and plays hit sounds,
 * then ends with result animations and a repeat button. Start must run first, because it fills the
 * audio, sprite and source references that Update reads every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using Vuforia;

public class multicheck : MonoBehaviour 
{
	/// <summary>
	/// Filled in Start from the AudioSource components on this object, and its first four entries
	/// take the roles below.
	/// </summary>
	public AudioSource[] sounds;

	/// <summary>
	/// Plays the single-card track, and keeps playing its current clip while two cards are more
	/// than 8 units apart.
	/// </summary>
	public AudioSource music;



	/// <summary>
	/// Plays the fight intro clip, and the second fighter does not attack while it is playing.
	/// </summary>
	public AudioSource initial;
	public AudioSource noise1;
	public AudioSource noise2;



	/// <summary>
	/// Per-frame flags, cleared at the top of Update and set while scanning trackables; any flag
	/// still false afterwards switches its model's Animator off.
	/// </summary>
	private bool target_unity_tracked = false;
	private bool target_goblin_tracked = false;
	private bool target_golem_tracked = false;
	private bool target_amanda_tracked = false;
	private bool target_samurai_tracked = false;
	private bool target_monster_tracked = false;
	private bool target_princess_tracked = false;
	private bool target_cyber_tracked = false;
	private bool target_cowboy_tracked = false;
	private bool target_assassin_tracked = false;

	/// <summary>
	/// Model and icon index of the last card name matched; as a field it keeps its value across
	/// trackables and frames, so a trackable whose name matches nothing leaves the previous index
	/// in place.
	/// </summary>
	private int i;
	private int dancing;

	/// <summary>
	/// World distance between the two tracked models; above 8 they dance, at 8 or below they fight.
	/// </summary>
	private float cardDistance;

	/// <summary>
	/// Slot 0 (character, charLook) holds the model of the first image target counted in a frame;
	/// slot 1 (character2, charLook2) holds the second.
	/// </summary>
	private Animator character;
	private GameObject charLook;

	private GameObject charLook2;
	private Animator character2;

	private GameObject panel;

	private GameObject button;


	/// <summary>
	/// Time.time at which the single-card dance may switch; Start sets it to now so the first
	/// single-card frame switches at once.
	/// </summary>
	private float danceTime;

	/// <summary>
	/// Values written to the "AnimationNo" Animator integer: fighting is redrawn from 4 to 6, win
	/// is 8, lose is 9, and dancing uses 0 to 2.
	/// </summary>
	private int fighting = 4;
	private int win = 8;
	private int lose = 9;

	/// <summary>
	/// Index 0 is the single-card music, 1 the fight intro and 2 to 9 hit sounds; the fight code
	/// draws hit sounds from 2 to 8.
	/// </summary>
	public AudioClip[] AudioList;
	public Sprite[] ImageList;
	

	/// <summary>
	/// Scene object names of the ten models; ImageList, the icon array, uses the same indices.
	/// </summary>
	private string[] model = {"UnityChanTest", "GoblinTest", "golem", "amanda", "samurai", "LionMonster", "WarriorPrincess", "CyberSoldier", "Cowboy", "assassin"};


	/// <summary>
	/// True when the single-card music should start on the next single-card frame; cleared once it
	/// starts, set again when no card is seen or when a fight opens the health panel.
	/// </summary>
	private bool on = true;
	private bool onButton = true;

	private int sound;

	public Image[] Images;

	/// <summary>
	/// Health of slot 0 and slot 1; only lowered and clamped at 0 here, and back at 100 only after
	/// reloadApp reloads the scene.
	/// </summary>
	private int[] health = {100, 100};

	/// <summary>
	/// Per-slot length in seconds of the current Animator state, used to schedule the next dance or
	/// attack.
	/// </summary>
	private float[] animationTime = new float[2];
	private int[] damage = new int[2];

	/// <summary>
	/// Time.time before which each slot may not attack again; both start at now, so each slot's
	/// first close-range frame can attack at once.
	/// </summary>
	private float[] fightTime = new float[2];

	/// <summary>
	/// Random.Range on ints excludes its upper bound, so base damage is 1 to 7.
	/// </summary>
	private int min = 1;
	private int max = 8;

	/// <summary>
	/// Damage multipliers set in the Inspector: coef1 for slot 0 and coef2 for slot 1.
	/// </summary>
	public int coef1 = 1;
	public int coef2 = 1;




	private void Start()
	{
		panel = GameObject.Find ("PanelHealthBar");
		button = GameObject.Find ("repeatButton");

		// The references are kept before hiding, because GameObject.Find only finds active objects
		// and could not locate these later.
		panel.SetActive (false);
		button.SetActive (false);

		danceTime = Time.time;

		fightTime[0] = Time.time;
		fightTime[1] = Time.time;

		AudioList = new AudioClip[10];
		AudioList[0] = (AudioClip)Resources.Load("Sound/SteveCombsFuckOff");
		AudioList [1] = (AudioClip)Resources.Load ("Sound/MusicGame");
		AudioList [2] = (AudioClip)Resources.Load ("Sound/Kick1");
		AudioList [3] = (AudioClip)Resources.Load ("Sound/Kick2");
		AudioList [4] = (AudioClip)Resources.Load ("Sound/Kick3");
		AudioList [5] = (AudioClip)Resources.Load ("Sound/KungFu");
		AudioList [6] = (AudioClip)Resources.Load ("Sound/Punch1");
		AudioList [7] = (AudioClip)Resources.Load ("Sound/Punch2");
		AudioList [8] = (AudioClip)Resources.Load ("Sound/Punch3");
		AudioList [9] = (AudioClip)Resources.Load ("Sound/SuperPunch");


		ImageList = new Sprite[10];
		ImageList [0] = Resources.Load<Sprite> ("Icon/UnityChanIcon");
		ImageList [1] = Resources.Load<Sprite> ("Icon/GoblinIcon");
		ImageList [2] = Resources.Load<Sprite> ("Icon/GolemIcon");
		ImageList [3] = Resources.Load<Sprite> ("Icon/AmandaIcon");
		ImageList [4] = Resources.Load<Sprite> ("Icon/SamuraiIcon");
		ImageList [5] = Resources.Load<Sprite> ("Icon/lionMonsterIcon");
		ImageList [6] = Resources.Load<Sprite> ("Icon/warriorPrincessIcon");
		ImageList [7] = Resources.Load<Sprite> ("Icon/cyberIcon");
		ImageList [8] = Resources.Load<Sprite> ("Icon/cowboyIcon");
		ImageList [9] = Resources.Load<Sprite> ("Icon/assasianIcon");






		// GetComponents returns the sources in component order, so the roles assigned below depend
		// on the order of components on this object.
		sounds = GetComponents<AudioSource>();
		noise1 = sounds[0];
		noise2 = sounds [1];
		initial = sounds[2];
		music = sounds[3];



		// Each name in model must exist as an active object with an Animator, or Find returns null
		// and this throws; every model stays still until its card is seen.
		for (int i = 0; i <= 9; i++) 
		{
			GameObject.Find (model [i]).GetComponent<Animator> ().enabled = false;

		}
	}




	/// <summary>
	/// Runs once per frame. It rebuilds the flags and slots from the active trackables and switches
	/// off Animators of unseen cards. It then handles zero, one or two image targets; higher counts
	/// match no branch and are only logged.
	/// </summary>
	void Update () 
	{




		//MAIN CODE FOR DETECTION STARTS HERE 
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			// On Android the back button reports as Escape.
			Application.Quit ();
		}
		// Only trackables active in this frame are returned, so the count and flags are rebuilt
		// from nothing each frame.
		StateManager sm = TrackerManager.Instance.GetStateManager();
		IEnumerable<TrackableBehaviour> tbs = sm.GetActiveTrackableBehaviours();

		// NEW NMB THAT COUNTS THE TARGET


		int new_img_target_tracked_nmb = 0;

		// CARDS TARGETS SETTER 

		target_unity_tracked = false;
		target_goblin_tracked = false;
		target_golem_tracked = false;
		target_amanda_tracked = false;
		target_samurai_tracked = false;
		target_monster_tracked = false;
		target_princess_tracked = false;
		target_cyber_tracked = false;
		target_cowboy_tracked = false;
		target_assassin_tracked = false;




		foreach (TrackableBehaviour tb in tbs)
		{
			Debug.Log("Trackable: " + tb.TrackableName);

			// The count at the moment a card's name is handled decides its slot; for goblin then
			// golem, goblin is handled at count 1 with i = 1 and fills slot 0, then golem at count
			// 2 with i = 2 fills slot 1.
			if (tb is ImageTargetBehaviour)
			{

				// COUNTING THE NMB OF TARHET

				new_img_target_tracked_nmb += 1;



			}

			// CASE WHERE TARGET ARE TRACKED - image name in the project

			if (tb.TrackableName.Equals ("unitychan"))
			{
				// Names are compared exactly, case included; each match sets its flag, stores its
				// index in i and enables that model's Animator.
				target_unity_tracked = true;
				i = 0;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}
			if (tb.TrackableName.Equals ("goblin"))
			{
				target_goblin_tracked = true;
				i = 1;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}
			if (tb.TrackableName.Equals ("golem"))
			{
				target_golem_tracked = true;
				i = 2;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}
			if (tb.TrackableName.Equals ("amanda"))
			{
				target_amanda_tracked = true;
				i = 3;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;


			}
			if (tb.TrackableName.Equals ("samurai"))
			{
				target_samurai_tracked = true;
				i = 4;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}
			if (tb.TrackableName.Equals ("lionMonsterCard"))
			{
				target_monster_tracked = true;
				i = 5;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;


			}
			if (tb.TrackableName.Equals ("warriorPrincessCard"))
			{
				target_princess_tracked = true;
				i = 6;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;


			}
			if (tb.TrackableName.Equals ("cyberCard"))
			{
				target_cyber_tracked = true;
				i = 7;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}
			if (tb.TrackableName.Equals ("cowboyCard"))
			{
				target_cowboy_tracked = true;
				i = 8;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}
			if (tb.TrackableName.Equals ("assasianCard"))
			{
				target_assassin_tracked = true;
				i = 9;
				GameObject.Find (model [i]).GetComponent<Animator> ().enabled = true;



			}

			// Every branch amounts to binding model[i] to slot 0 and showing its icon in
			// Images[0].
			if (new_img_target_tracked_nmb == 1) 
			{
				if (i == 0) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				} 
				else if (i == 1) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 2) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 3) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 4) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 5) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 6) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 7) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 8) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}
				else if (i == 9) 
				{
					character = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook = GameObject.Find (model [i]);

					Images [0].sprite = ImageList [i];
				}

			}

			/// ************ case where 2 targets are tracked simultaneously



			if (new_img_target_tracked_nmb == 2) 
			{
				// Same binding for slot 1 and Images[1], for the second image target counted.
				if (i == 0) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];


				} 
				else if (i == 1) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 2) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 3) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 4) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 5) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 6) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];


				}
				else if (i == 7) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 8) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}
				else if (i == 9) 
				{
					character2 = GameObject.Find (model [i]).GetComponent<Animator> ();
					charLook2 = GameObject.Find (model [i]);

					Images [1].sprite = ImageList [i];
				}


			}

		} // End what to do with a certain tracked target

		// Runs after the whole scan, so a model whose card was seen anywhere in this frame keeps
		// its Animator running.
		if (!target_unity_tracked) 
		{
			GameObject.Find (model [0]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_goblin_tracked) 
		{
			GameObject.Find (model [1]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_golem_tracked) 
		{
			GameObject.Find (model [2]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_amanda_tracked) 
		{
			GameObject.Find (model [3]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_samurai_tracked) 
		{
			GameObject.Find (model [4]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_monster_tracked) 
		{
			GameObject.Find (model [5]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_princess_tracked) 
		{
			GameObject.Find (model [6]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_cyber_tracked) 
		{
			GameObject.Find (model [7]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_cowboy_tracked) 
		{
			GameObject.Find (model [8]).GetComponent<Animator> ().enabled = false;

		}
		if (!target_assassin_tracked) 
		{
			GameObject.Find (model [9]).GetComponent<Animator> ().enabled = false;

		}



		// cas ou on detect rien, reinitialiser a 0 les son
		if (new_img_target_tracked_nmb == 0) 
		{
			// Stops every source and sets on, so the single-card music starts from the beginning
			// when a card reappears.
			noise1.Stop ();
			noise2.Stop ();
			initial.Stop ();
			music.Stop ();
			Debug.Log ("Stop");

			on = true;
		}

		//case one image target found 

		if (new_img_target_tracked_nmb == 1) 
		{
			Debug.Log ("1 target is tracked");

			if (on == true) 
			{
				music.clip = AudioList [0];
				music.Play ();


				panel.SetActive (false);

				on = false;
			}



			// Length of the current state in layer 0; read every frame but used only when the
			// dance timer has run out.
			animationTime[0] = character.GetCurrentAnimatorStateInfo (0).length; //what is the time of animation (in sec)?

			if (danceTime <= Time.time)

			{
				// For a 2.5 s state at Time.time 10, the next switch is at 12.5.
				danceTime = Time.time + animationTime[0];

				// The upper bound is excluded, so the dance state is 0, 1 or 2.
				dancing = UnityEngine.Random.Range (0,3);
				character.SetInteger ("AnimationNo", dancing);
				Debug.Log (danceTime); // time when is a new dance 

			}


			// Puts model[i], the last matched card's model, back at its card's origin with no
			// rotation, which undoes any turning from the two-card case.
			GameObject.Find (model [i]).transform.localRotation = Quaternion.identity;
			GameObject.Find (model [i]).transform.localPosition = Vector3.zero;





		}

		if (new_img_target_tracked_nmb == 2) 
		{
			Debug.Log ("2 targets are tracked simultaneously");

			// Measured between the slot 0 and slot 1 models bound during the scan.
			cardDistance = Vector3.Distance (charLook.transform.position, charLook2.transform.position);
			Debug.Log (cardDistance);



			GameObject.Find (model [i]).transform.localRotation = Quaternion.identity;
			GameObject.Find (model [i]).transform.localPosition = Vector3.zero;

			charLook.transform.Rotate (0, 0, 0); 
			// The LookAt calls run after the reset and turn each model toward the other, so the
			// facing is recomputed every frame.
			charLook.transform.LookAt (charLook2.transform);

			charLook2.transform.Rotate (0, 0, 0); 
			charLook2.transform.LookAt (charLook.transform);

			// At a distance of 12 both models dance; at 6 they fight. Both get the same dance
			// number, so they move in step.
			if (cardDistance > 8) 
			{

				if (music.isPlaying == false) 
				{
					music.Play();
				}

				dancing = UnityEngine.Random.Range (0, 3);

				character.SetInteger ("AnimationNo", dancing);
				character2.SetInteger ("AnimationNo", dancing);

			} 
			else 
			{
				
				// Stopped on every close frame; the intro and hit sounds use their own sources.
				music.Stop ();

				// on is false after single-card music has started, so the health panel is shown
				// once per approach. Setting it true also re-arms the single-card music for when one
				// card is left.
				if (on == false) 
				{
					panel.SetActive (true);
					on = true;

				}
				// This check runs before any damage, so with coef1 at least 1 it is true only on
				// the first close frame: slot 0 hits in that same frame.
				if (health [0] == 100 && health [1] == 100) 
				{
					initial.clip = AudioList [1];
					initial.Play ();
				}
			
				// Drawn once per frame, so when both slots attack in the same frame they share the
				// same fight state.
				fighting = UnityEngine.Random.Range (4, 7);

			
				if (health [0] > 0 && health [1] > 0) 
				{
					// Slot 0 attacks whenever its timer runs out, even during the intro; only its
					// hit sound waits for the intro to end.
					if (health [0] > 0 && fightTime [0] <= Time.time) 
					{

						character.SetInteger ("AnimationNo", fighting);

						// The wait before the next attack is the length of whichever state is
						// current at this call.
						animationTime [0] = character.GetCurrentAnimatorStateInfo (0).length;
						fightTime [0] = Time.time + animationTime[0];
						


						// A roll of 5 with coef1 = 2 gives 10 damage, taking health from 100 to
						// 90.
						damage[0] = UnityEngine.Random.Range (min, max) * coef1;
						health [0] -= damage[0];

						if (health [0] < 0) 
						{
							health [0] = 0;
						}

						// health[0] feeds SliderCard2 and health[1] feeds SliderCard1; both are
						// found by name on each hit.
						GameObject.Find ("SliderCard2").GetComponent<Slider> ().value = health [0];

						// Picks a hit sound from index 2 to 8.
						sound = UnityEngine.Random.Range (2, 9);

						if (initial.isPlaying == false) 
						{
							noise1.clip = AudioList [sound];
							noise1.Play ();
						}

					}
					// Slot 1 attacks only once the intro has ended and its own timer has run out.
					if (health [1] > 0 && initial.isPlaying == false && fightTime[1] <= Time.time) 
					{

						character2.SetInteger ("AnimationNo", fighting);

                        animationTime [1] = character2.GetCurrentAnimatorStateInfo (0).length;
						fightTime [1] = Time.time + animationTime[1];

                        damage[1] = UnityEngine.Random.Range (min, max)*coef2;

			
						health [1] -= damage[1];

						if (health [1] < 0) 
						{
							health [1] = 0;
						}

						GameObject.Find ("SliderCard1").GetComponent<Slider> ().value = health [1];


						if (initial.isPlaying == false) 
						{
							sound = UnityEngine.Random.Range (2, 9);
						
							noise2.clip = AudioList [sound];
							noise2.Play ();
						}
					}
				}


				// Runs on every close frame once a health value reaches 0, so the result
				// animations are set again each frame while the cards stay close.
				if (health [0] <= 0 || health [1] <= 0) 
				{
					if (health [0] <= 0 && health [1] > 0) 
					{
		
						character.SetInteger ("AnimationNo", win);
						character2.SetInteger ("AnimationNo", lose);

						Debug.Log ("1st player WIN");

					}
					if (health [0] > 0 && health [1] <= 0) 
					{
						
						character.SetInteger ("AnimationNo", lose);
						character2.SetInteger ("AnimationNo", win);

						Debug.Log ("2nd player WIN");

					}
					if (health [0] <= 0 && health [1] <= 0) 
					{



						character.SetInteger ("AnimationNo", lose);
						character2.SetInteger ("AnimationNo", lose);

						Debug.Log ("BOTH LOST");

					}
					// Nothing here sets onButton back to true, so the button is activated once per
					// scene load.
					if (onButton == true) 
					{
						button.SetActive (true);
						onButton = false;
					}
				}

			}
		} //end of targets are detected simultaneously

		Debug.Log ("Found " + new_img_target_tracked_nmb + " image targets in curent frame");


	} // END OF UPDATES 


	/// <summary>
	/// Reloading FinalScene creates this component again, which restores health, flags and timers
	/// to their initial values; the scene must be in the build for loading by name.
	/// </summary>
	public void reloadApp()
	{
		Application.LoadLevel ("FinalScene");
	}

	/// <summary>
	/// Quits the player, as Escape does in Update; in the editor Application.Quit does nothing.
	/// </summary>
	public void exitApp()
	{
		
		Application.Quit ();
	}
}

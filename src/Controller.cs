/*
 * Drives the player character: walking comes from CnInputManager axes in FixedUpdate, the use
 * button and skill selection are handled in Update, and timed sequences run as coroutines. Trigger
 * contacts set two pieces of shared state, the touched object go and its tag worldObjType. The
 * next use press dispatches on that tag: a direct pick-up, a quest hand-in or, once a skill is
 * unlocked, the active skill. Some transformation skills set transformation together with mouse,
 * squirrel or bird, which hands movement to scripted motion in FixedUpdate until a target x is
 * reached; the other forms end inside their own coroutine. Quest progress is written to
 * SaveLoadScript.Nodes and to static GameManager counters, and the dialog coroutines call the
 * game's save routine.
 */
using CnControls;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour {

	/// <summary>
	/// Camera used to project the speaking animal's world position into screen space for the dialog
	/// window.
	/// </summary>
	public Camera cam;

	/// <summary>
	/// Kept in step with the sign of localScale.x by Flip; it starts true, so the scene's initial
	/// scale is taken as facing left.
	/// </summary>
	private bool facingLeft = true;
	/// <summary>
	/// Player clips by index as used here: 0 for picking and hole rewards, 1 for element casts, 2
	/// at the start and end of a transformation, 3 in WolfActive, 4 in the bear coroutines, 5 in
	/// MouseActive, 6 in SquirrelActive, 7 in BirdActive and 8 while walking.
	/// </summary>
	public AudioClip[] DruidSounds;
	/// <summary>
	/// Clips given to world objects: 0 looped when something is lit, 1 when it is put out, 2 when a
	/// pit freezes, 3 looped for the Master, and 4 for holes with nuts or worms.
	/// </summary>
	public AudioClip[] AllSounds;

	private AudioSource myAudioSource;
	private Animator myAnimator;

	/// <summary>
	/// While true, FixedUpdate zeroes the rigidbody velocity and runs any scripted motion, and
	/// Update ignores the use button and skill keys; each transformation path clears it when its
	/// sequence ends.
	/// </summary>
	private bool transformation;
	/// <summary>
	/// Set by LockControls and TalkWithMaster; it blocks walking and skill casts, but not pick-ups
	/// or talking.
	/// </summary>
	private bool controlsLocked;
	/// <summary>
	/// True while a dialog coroutine runs; Update then keeps the dialog window over animal, and a
	/// new animal talk cannot start.
	/// </summary>
	private bool speak;

	/// <summary>
	/// Latches after a shoulder-button skill change so that holding LB or RB moves only one step;
	/// it is cleared once both axes drop below 0.01.
	/// </summary>
	private bool pressSkill;

	/// <summary>
	/// Set by UsePress and consumed by the next Update that runs in States.Game with no
	/// transformation, so a press made during a transformation waits until the transformation ends.
	/// </summary>
	private bool UseClick;

	/// <summary>
	/// These flags choose which scripted motion FixedUpdate runs while transformation is true; the
	/// paths here set at most one of them.
	/// </summary>
	private bool mouse;
	private bool squirrel;
	private bool bird;

	/// <summary>
	/// Start x of the squirrel jump, chosen on the player's side of the abyss; SquirrelActive
	/// places the player there.
	/// </summary>
	private float posX;
	/// <summary>
	/// Either +1 or -1: the direction of scripted travel along x for the mouse, squirrel and bird,
	/// and the sign used in their end tests.
	/// </summary>
	private int modX = 1;

	/// <summary>
	/// Target x at which a mouse run or squirrel jump ends; the bird flight ends 5 units past it.
	/// </summary>
	private float DruidAnimalPos;
	/// <summary>
	/// +1 while the squirrel or bird is rising and -1 while it falls; FixedUpdate flips it at the
	/// height limits.
	/// </summary>
	private int modY = 1;

	/// <summary>
	/// The player's x mirrored across the rock or pillar; only its side relative to the player is
	/// used, to choose the facing and the push direction.
	/// </summary>
	private float rockPos;

	/// <summary>
	/// Lift of the dialog window above the speaker, given for a 768-pixel screen height and scaled
	/// by Screen.height/768; each animal sets it before it talks.
	/// </summary>
	private float dialogPosY;
	/// <summary>
	/// Last screen position of the speaker, from cam.WorldToScreenPoint.
	/// </summary>
	private Vector3 AnimalPos;

	/// <summary>
	/// Object whose trigger the player entered last, or the object a coroutine is still working on;
	/// most use and skill branches act on it, and some set it to null when done.
	/// </summary>
	private GameObject go;
	/// <summary>
	/// Speaker that the dialog window follows while speak is true.
	/// </summary>
	private GameObject animal;
	/// <summary>
	/// Scratch array reused by every branch that toggles an object's capsule colliders.
	/// </summary>
	private CapsuleCollider[] capsuleColliders;

	/// <summary>
	/// Tag of go's trigger, copied in OnTriggerEnter; the use button dispatches on it, and an empty
	/// string means nothing usable is in reach.
	/// </summary>
	private string worldObjType;

	/// <summary>
	/// Base walking speed; FixedUpdate scales it by 1.4 on x and by 2 on z.
	/// </summary>
	private float maxSpeed = 11f;

	/// <summary>
	/// Puzzle and ending flags shared as statics; Awake clears them on each scene load, and in this
	/// class only TalkWithMaster sets one of them (Master).
	/// </summary>
	public static bool PuzzlePillar;
	public static bool PuzzleRainbow;
	public static bool PuzzleElements;
	public static bool Master;

	/// <summary>
	/// Counts quest hand-ins; each quest branch that moves an animal's state to 2 adds one.
	/// </summary>
	public static int QuestCompleteCount;

	/// <summary>
	/// Registers this instance with GameManager and resets per-run state, so a reloaded scene
	/// starts fresh: puzzle flags, the magic mushroom count, completed quests and the active skill
	/// (1).
	/// </summary>
	void Awake () {
		GameManager.Controller = this;

		myAudioSource = GetComponent<AudioSource> ();
		myAnimator = GetComponent<Animator> ();
		GameManager.GameState = States.Game;

		PuzzlePillar = false;
		PuzzleRainbow = false;
		PuzzleElements = false;
		Master = false;

		GameManager.MagicMushroomCount = 0;

		GameManager.ActiveSkill = 1;

		QuestCompleteCount = 0;

		// Scales every AudioSource not tagged Canvas by its own SoundScript.Sound and the global
		// GameManager.Sound percentage; for example, Sound 0.8 with a setting of 50 gives a volume
		// of 0.8 * 0.5 = 0.4. Each such source needs a SoundScript for this lookup.
		AudioSource[] _audiosource = FindObjectsOfType<AudioSource> ();
		for (int i = 0; i < _audiosource.Length; i++) {
			if (!_audiosource[i].CompareTag ("Canvas")) {
				_audiosource[i].volume = _audiosource[i].GetComponent<SoundScript> ().Sound * (GameManager.Sound / 100f);
			}
		}
	}

	void Start () {

	}

	/// <summary>
	/// Handles the use button and skill selection once per frame; every action needs States.Game
	/// and no transformation in progress, except the pressSkill reset, which runs first in any
	/// state.
	/// </summary>
	void Update () {
		//Resets skill change button.
		if ((pressSkill) && (Input.GetAxis ("LB") < 0.01f) && (Input.GetAxis ("RB") < 0.01f)) {
			pressSkill = false;
		}

		if (GameManager.GameState == States.Game) {
			//Dialog speak update.
			if (speak) {
				// Re-projects the speaker every frame so the dialog window follows it while the
				// camera moves; SetDialogWindow sets the first position and this keeps it current.
				AnimalPos = cam.WorldToScreenPoint(animal.transform.position);
				if (GameManager.CanvasGame != null) {
					GameManager.CanvasGame.GetInterface().SetDialogWindowPos(new Vector2(AnimalPos.x, AnimalPos.y + dialogPosY * (Screen.height / 768f)));
				}
			}

			//Disable Controls.
			if (!transformation) {
				//Skill Use Button.
				if (UseClick) {
					// The press is consumed before anything else, so each press triggers at most
					// one action, whichever branch follows.
					UseClick = false;

					//Talk with Animal.
					if ((worldObjType == "Animal") && (!speak)) {
						// QuestNum is 1-based, and animalNum indexes SaveLoadScript.Nodes.Animals.
						// The states used are 0 not met, 1 quest given, 2 requirement delivered
						// and 3 finished. The switch runs before TalkWithAnimal reads the state,
						// so meeting a requirement on any talk before state 3 moves it to 2 and
						// leads straight to the completion lines.
						int animalNum = go.GetComponent<AnimalScript>().QuestNum - 1;

						switch (animalNum) {
						//Cave quests.
						case 0:
							// Needs QuestCaveHot, which the torch and campfire branches set from
							// CaveScript.SearchHot; the reward is the fish item in slot 5, which
							// the fish quest in case 4 takes.
							dialogPosY = 140f;
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestCaveHot)) {
								GameManager.QuestCaveHot = false;
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
								GameManager.QuestItemFish = true;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetItem(5, 1, true);
							}
							break;
						case 1:
							dialogPosY = 140f;
							// Cold-cave counterpart of case 0; the reward unlocks skill 4, the
							// freeze skill in the skill switch below.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestCaveCold)) {
								GameManager.QuestCaveCold = false;
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
								SaveLoadScript.Nodes.Skills[4] = true;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetSkill(4, true);
							}
							break;
						//Flowers quest.
						case 2:
							dialogPosY = 50f;
							// Needs three flower beds revived by the growth skill
							// (QuestFlowersLive); the reward is honey in item slot 0, which the
							// bee quest uses.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestFlowersLive >= 3)) {
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
								GameManager.QuestItemHoney = true;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetItem(0, 1, true);
							}
							break;
						//Bee quest.
						case 3:
							dialogPosY = 250f;
							// Takes the honey from case 2 and clears its slot; the reward unlocks
							// skill 5, the bear skill.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemHoney)) {
								GameManager.QuestItemHoney = false;
								GameManager.CanvasGame.GetInterface().DisableItem(0);
								go.GetComponent<Animator>().SetBool("Honey", true);
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
								SaveLoadScript.Nodes.Skills[5] = true;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetSkill(5, true);
							}
							break;
						//Fish quest.
						case 4:
							dialogPosY = 250f;
							// Takes the fish from case 0; the reward is one magic mushroom shown
							// through SetMushroomWindow, and it counts toward the 21 that
							// TalkWithMaster checks for its other ending.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemFish)) {
								GameManager.QuestItemFish = false;
								GameManager.CanvasGame.GetInterface().DisableItem(5);
								GameManager.MagicMushroomCount++;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetMushroomWindow();
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
							}
							break;
						//Squirrel quest.
						case 5:
							dialogPosY = 100f;
							// Needs 3 nuts dug from nut holes; the count is reset to 0, not
							// reduced by 3, so any extra nuts are spent as well. The reward
							// unlocks skill 9.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemNuts >= 3)) {
								GameManager.QuestItemNuts = 0;
								GameManager.CanvasGame.GetInterface().DisableItem(4);
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
								SaveLoadScript.Nodes.Skills[9] = true;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetSkill(9, true);
							}
							break;
						//Deer quest.
						case 6:
							dialogPosY = 100f;
							// Needs 3 apples; like the mushroom and berry quests, it zeroes the
							// count, clears the slot and sets an Animator bool on the animal
							// instead of unlocking a skill.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemApple >= 3)) {
								GameManager.QuestItemApple = 0;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().DisableItem(1);
								go.GetComponent<Animator>().SetBool("QuestApple", true);
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
							}
							break;
						//Crow quest.
						case 7:
							dialogPosY = 320f;
							// Needs 3 worms dug from worm holes; the reward unlocks skill 0, the
							// bird skill.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemWorms >= 3)) {
								GameManager.QuestItemWorms = 0;
								GameManager.CanvasGame.GetInterface().DisableItem(6);
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
								SaveLoadScript.Nodes.Skills[0] = true;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().SetSkill(0, true);
							}
							break;
						//Fox quest.
						case 8:
							dialogPosY = 100f;
							// Needs 3 mushrooms from slot 3, handled like the apple quest.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemMushroom >= 3)) {
								GameManager.QuestItemMushroom = 0;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().DisableItem(3);
								go.GetComponent<Animator>().SetBool("QuestMushroom", true);
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
							}
							break;
						//Boar quest.
						case 9:
							dialogPosY = 100f;
							// Needs 3 berries from slot 2, handled like the apple quest.
							if ((SaveLoadScript.Nodes.Animals[animalNum] < 3) && (GameManager.QuestItemBerry >= 3)) {
								GameManager.QuestItemBerry = 0;
								QuestCompleteCount++;
								GameManager.CanvasGame.GetInterface().DisableItem(2);
								go.GetComponent<Animator>().SetBool("QuestBerry", true);
								SaveLoadScript.Nodes.Animals[animalNum] = 2;
							}
							break;
						}

						//Play talk animation.
						StartCoroutine (TalkWithAnimal(go));
					//Pick a bush.
					} else if (worldObjType == "BushWithBerries") {
						// Picking a berry bush adds one berry, hides the bush's child sprites,
						// disables its capsule collider and retags it Untagged, so OnTriggerEnter
						// ignores it from then on; the prompt is cleared directly because the bush
						// stays in place.
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						GameManager.QuestItemBerry++;
						GameManager.CanvasGame.GetInterface().SetItem(2, GameManager.QuestItemBerry, true);
						go.GetComponent<CapsuleCollider>().enabled = false;
						// GetComponentsInChildren includes go itself, so the root renderer is
						// hidden by the loop too and turned back on right after it.
						SpriteRenderer[] spr = go.GetComponentsInChildren<SpriteRenderer>();
						for (int i = 0; i < spr.Length; i++) {
							spr[i].enabled = false;
						}
						go.GetComponent<SpriteRenderer>().enabled = true;
						go.GetComponent<SearchObjectScript>().Searched = true;
						go.tag = ("Untagged");
						worldObjType = "";
						GameManager.CanvasGame.GetInterface().SetObjectName(null);
						GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						
					} else if (worldObjType == "Apple") {
						// Apple, mushroom, wood and magic mushroom pick-ups share one pattern:
						// sound, Pick animation, control lock, counter and item-slot update,
						// Searched set, and then the object is deactivated and the prompt cleared.
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						GameManager.QuestItemApple++;
						GameManager.CanvasGame.GetInterface().SetItem(1, GameManager.QuestItemApple, true);
						go.GetComponent<SearchObjectScript>().Searched = true;
						go.SetActive(false);
						if (worldObjType == "Apple") {
							worldObjType = "";
							GameManager.CanvasGame.GetInterface().SetObjectName(null);
							GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						}

					} else if (worldObjType == "Mushroom") {
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						GameManager.QuestItemMushroom++;
						GameManager.CanvasGame.GetInterface().SetItem(3, GameManager.QuestItemMushroom, true);
						go.GetComponent<SearchObjectScript>().Searched = true;
						go.SetActive(false);
						if (worldObjType == "Mushroom") {
							worldObjType = "";
							GameManager.CanvasGame.GetInterface().SetObjectName(null);
							GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						}

					} else if (worldObjType == "Wood") {
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						GameManager.QuestItemWood++;
						GameManager.CanvasGame.GetInterface().SetItem(7, GameManager.QuestItemWood, true);
						go.GetComponent<SearchObjectScript>().Searched = true;
						go.SetActive(false);
						if (worldObjType == "Wood") {
							worldObjType = "";
							GameManager.CanvasGame.GetInterface().SetObjectName(null);
							GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						}

					} else if (worldObjType == "MagicMushroom") {
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						// Magic mushrooms have no item slot; the new count is shown through
						// SetMushroomWindow after the prompt is cleared.
						GameManager.MagicMushroomCount++;
						go.GetComponent<SearchObjectScript>().Searched = true;
						go.SetActive(false);
						if (worldObjType == "MagicMushroom") {
							worldObjType = "";
							GameManager.CanvasGame.GetInterface().SetObjectName(null);
							GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						}
						GameManager.CanvasGame.GetInterface().SetMushroomWindow();
						
					} else if (worldObjType == "AltarRune") {
						// Taking the rune unlocks skill 6 in the save data and on the skill wheel,
						// and AltarRuneScript.GetRune on the parent handles the altar side; unlike
						// the other pick-ups, Searched is set to false here.
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						worldObjType = "";
						GameManager.CanvasGame.GetInterface().SetObjectName(null);
						GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						go.GetComponent<SearchObjectScript>().Searched = false;
						go.GetComponentInParent<AltarRuneScript>().GetRune();
						SaveLoadScript.Nodes.Skills[6] = true;
						GameManager.CanvasGame.GetInterface().SetSkill(6, true);

					} else if (worldObjType == "AltarWithRune") {
						// Unlocks the skill numbered by the altar's RuneNum. Only the first
						// trigger capsule is disabled, so the prompt does not return while any
						// solid capsule keeps blocking the player.
						myAudioSource.clip = DruidSounds[0];
						myAudioSource.Play();
						myAnimator.SetTrigger("Pick");
						StartCoroutine(LockControls());
						worldObjType = "";
						GameManager.CanvasGame.GetInterface().SetObjectName(null);
						GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						go.GetComponent<SearchObjectScript>().Searched = true;
						go.transform.Find("Sign").gameObject.SetActive(false);
						capsuleColliders = go.GetComponents<CapsuleCollider>();
						int i;
						for (i = 0; i < capsuleColliders.Length; i++) {
							if (capsuleColliders[i].isTrigger) {
								capsuleColliders[i].enabled = false;
								break;
							}
						}
						SaveLoadScript.Nodes.Skills[go.GetComponent<AltarWithRuneScript>().RuneNum] = true;
						GameManager.CanvasGame.GetInterface().SetSkill(go.GetComponent<AltarWithRuneScript>().RuneNum, true);
						//Training start.
						if (go.GetComponent<AltarWithRuneScript>().RuneNum == 1) {
							// RuneNum 1 starts skill use: the training window closes, skill 1 is
							// selected and HasSkill is set, which opens the skill branch of the
							// use button and shows the skill wheel.
							GameManager.CanvasGame.GetInterface().DisableTrainingWindow();
							GameManager.ActiveSkill = 1;
							GameManager.HasSkill = true;
							GameManager.CanvasGame.GetInterface().SetWhell(true);
						}

					} else if (worldObjType == "Fireplace") {
						// Needs an unlit fireplace and at least 3 wood; with 4 wood, 1 is left and
						// slot 7 stays shown, while with 3 the slot is disabled. The sibling named
						// Fire is shown and this object is deactivated.
						if ((!go.GetComponent<SearchObjectScript>().Searched) && (GameManager.QuestItemWood >= 3)) {
							go.GetComponent<SearchObjectScript>().Searched = true;
							myAudioSource.clip = DruidSounds[0];
							myAudioSource.Play();
							myAnimator.SetTrigger("Pick");
							StartCoroutine(LockControls());
							GameManager.QuestItemWood -= 3;
							GameManager.CanvasGame.GetInterface().SetItem(7, GameManager.QuestItemWood, true);
							go.transform.parent.Find("Fire").gameObject.SetActive(true);
							go.SetActive(false);
							if (GameManager.QuestItemWood < 1) {
								GameManager.CanvasGame.GetInterface().DisableItem(7);
							}
							GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
						}

					//Use skills.
					} else if ((GameManager.HasSkill) && (!controlsLocked)) {
						// A cast needs at least one skill and no active lock. Every cast plays its
						// sound and animation and locks controls for 1.6 s, even when the tag
						// matches none of the skill's targets, and in that case nothing else
						// happens.
						switch (GameManager.ActiveSkill) {
						//Growh.
						case 1:
							myAudioSource.clip = DruidSounds[1];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast");
							StartCoroutine(LockControls());
							// Growth on dead plants plays their animation, disables all their
							// capsules so they stop blocking and prompting, and drops go; during
							// training step 4 it also closes the training window.
							if (worldObjType == "DeadPlants") {
								go.GetComponent<AudioSource>().Play();
								go.GetComponent<Animator>().SetTrigger("Dead");
								go.GetComponent<SearchObjectScript>().Searched = true;
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									capsuleColliders[j].enabled = false;
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go = null;
								if (SaveLoadScript.Nodes.TrainingNum == 4) {
									GameManager.CanvasGame.GetInterface().DisableTrainingWindow();
								}
							} else if (worldObjType == "Flowers") {
								// Each revived flower bed adds one to QuestFlowersLive, and three
								// of them complete the flowers quest in case 2.
								Animator[] anim = go.GetComponentsInChildren<Animator>();
								for (int j = 0; j < anim.Length; j++) {
									anim[j].SetTrigger("Alive");
								}
								go.GetComponent<CapsuleCollider>().enabled = false;
								go.GetComponent<SearchObjectScript>().Searched = true;
								GameManager.QuestFlowersLive++;
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go = null;
							} else if (worldObjType == "PuzzleFlower") {
								// Puzzle flowers keep their tag and collider, so the skill can be
								// cast again to cycle colours; the parent gate script rechecks
								// after each change.
								go.GetComponent<PuzzleFlowerScript>().ChangeColor();
								go.GetComponentInParent<PuzzleGatesFlowersScript>().GatesCheck();
							} else if ((worldObjType == "Altar") && (go.GetComponent<AltarScript>().altarType == AltarType.Growth) && (!go.GetComponent<AltarScript>().Active)) {
								// Each element altar activates only for its own skill and only
								// once (Active). It colours its Sign child, disables its first
								// trigger capsule, clears the prompt and reports to the parent
								// AltarRuneScript through Search.
								go.GetComponent<AudioSource>().Play();
								go.GetComponent<AltarScript>().Active = true;
								go.GetComponent<ParticleSystem>().Play();
								go.transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.green;
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									if (capsuleColliders[j].isTrigger) {
										capsuleColliders[j].enabled = false;
										break;
									}
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go.GetComponentInParent<AltarRuneScript>().Search();
							}
							break;
						//Softness.
						case 2:
							myAudioSource.clip = DruidSounds[1];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast");
							StartCoroutine(LockControls());
							if (worldObjType == "Pit") {
								// Softness fills an empty pit with water (StateScript.Num 1). If
								// the pit links another object through GoScript, that object is
								// silenced, its Cold trigger is set and its capsule collider is
								// disabled.
								if (!go.GetComponent<Animator>().GetBool("Water")) {
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Water", true);
									go.GetComponent<StateScript>().Num = 1;
									if (go.GetComponent<GoScript>().go != null) {
										go.GetComponent<GoScript>().go.GetComponent<AudioSource>().Stop();
										go.GetComponent<GoScript>().go.GetComponent<Animator>().SetTrigger("Cold");
										go.GetComponent<GoScript>().go.GetComponent<CapsuleCollider>().enabled = false;
									}
								}
							} else if (worldObjType == "Torch") {
								// Putting out a lit torch switches to the non-looping clip
								// AllSounds[1]. If the torch links a cave, both cave checks run
								// again, but only the result for the cave's own quest type is
								// stored in the matching GameManager flag.
								if (go.GetComponent<Animator>().GetBool("Fire")) {
									go.GetComponent<AudioSource>().loop = false;
									go.GetComponent<AudioSource>().clip = AllSounds[1];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Fire", false);
									if (go.GetComponent<GoScript>().go != null) {
										if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.HotQuest) {
											GameManager.QuestCaveHot = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
										} else if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.ColdQuest) {
											GameManager.QuestCaveCold = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
										}
									}
								}
							} else if (worldObjType == "CaveTorch") {
								// Putting out a cave torch turns on the linked object's box
								// colliders and fades in, over 0.8 s, the Caps sprites that are
								// mostly transparent (alpha below 0.5); lighting it with rapidity
								// reverses both.
								if (go.GetComponent<Animator>().GetBool("Fire")) {
									go.GetComponent<FireScript>().Fire = false;
									go.GetComponent<AudioSource>().loop = false;
									go.GetComponent<AudioSource>().clip = AllSounds[1];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Fire", false);
									if (go.GetComponent<GoScript>().go != null) {
										BoxCollider[] box = go.GetComponent<GoScript>().go.GetComponents<BoxCollider>();
										for (int j = 0; j < box.Length; j++) {
											box[j].enabled = true;
										}
										SpriteRenderer[] spr = go.GetComponent<GoScript>().go.transform.Find("Caps").GetComponentsInChildren<SpriteRenderer>();
										for (int j = 0; j < spr.Length; j++) {
											if (spr[j].color.a < 0.5f) {
												StartCoroutine(NewColor(spr[j], new Color(0.8666667f, 0.8666667f, 0.8666667f, 0.0f), new Color(0.8666667f, 0.8666667f, 0.8666667f, 1.0f)));
											}
										}
									}
								}
							} else if (worldObjType == "Campfire") {
								// Besides the fire state, the first non-trigger capsule is
								// disabled, so the player can pass the campfire while it is out,
								// and lighting it enables that collider again; the trigger stays,
								// so the prompt remains.
								if (go.GetComponent<Animator>().GetBool("Fire")) {
									go.GetComponent<FireScript>().Fire = false;
									go.GetComponent<AudioSource>().loop = false;
									go.GetComponent<AudioSource>().clip = AllSounds[1];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Fire", false);
									capsuleColliders = go.GetComponents<CapsuleCollider>();
									int j;
									for (j = 0; j < capsuleColliders.Length; j++) {
										if (!capsuleColliders[j].isTrigger) {
											capsuleColliders[j].enabled = false;
											break;
										}
									}
									if (go.GetComponent<GoScript>().go != null) {
										if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.HotQuest) {
											GameManager.QuestCaveHot = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
										} else if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.ColdQuest) {
											GameManager.QuestCaveCold = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
										}
									}
								}
							} else if (worldObjType == "Trash") {
								// Trash is put out by clearing its FireScript flag and the Fire
								// bool of every child animator; it keeps its tag, so it can be lit
								// again, and while unlit it is the target of the ground-animal
								// skill.
								go.GetComponent<FireScript>().Fire = false;
								go.GetComponent<AudioSource>().loop = false;
								go.GetComponent<AudioSource>().clip = AllSounds[1];
								go.GetComponent<AudioSource>().Play();
								Animator[] anim = go.GetComponentsInChildren<Animator>();
								for (int j = 0; j < anim.Length; j++) {
									if (anim[j].GetBool("Fire")) {
										anim[j].SetBool("Fire", false);
									}
								}
							} else if ((worldObjType == "Altar") && (go.GetComponent<AltarScript>().altarType == AltarType.Water) && (!go.GetComponent<AltarScript>().Active)) {
								go.GetComponent<AudioSource>().Play();
								go.GetComponent<AltarScript>().Active = true;
								go.GetComponent<ParticleSystem>().Play();
								go.transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.blue;
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									if (capsuleColliders[j].isTrigger) {
										capsuleColliders[j].enabled = false;
										break;
									}
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go.GetComponentInParent<AltarRuneScript>().Search();
							}
							break;
						//Rapidity.
						case 3:
							myAudioSource.clip = DruidSounds[1];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast");
							StartCoroutine(LockControls());
							// Rapidity lights what softness puts out: torches, cave torches,
							// campfires and trash get the looping AllSounds[0], Fire set to true
							// and the same cave-flag update.
							if (worldObjType == "Torch") {
								if (!go.GetComponent<Animator>().GetBool("Fire")) {
									go.GetComponent<AudioSource>().loop = true;
									go.GetComponent<AudioSource>().clip = AllSounds[0];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Fire", true);
									if (go.GetComponent<GoScript>().go != null) {
										if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.HotQuest) {
											GameManager.QuestCaveHot = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
										} else if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.ColdQuest) {
											GameManager.QuestCaveCold = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
										}
									}
								}
							} else if (worldObjType == "CaveTorch") {
								if (!go.GetComponent<Animator>().GetBool("Fire")) {
									go.GetComponent<FireScript>().Fire = true;
									go.GetComponent<AudioSource>().loop = true;
									go.GetComponent<AudioSource>().clip = AllSounds[0];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Fire", true);
									if (go.GetComponent<GoScript>().go != null) {
										BoxCollider[] box = go.GetComponent<GoScript>().go.GetComponents<BoxCollider>();
										for (int j = 0; j < box.Length; j++) {
											box[j].enabled = false;
										}
										SpriteRenderer[] spr = go.GetComponent<GoScript>().go.transform.Find("Caps").GetComponentsInChildren<SpriteRenderer>();
										for (int j = 0; j < spr.Length; j++) {
											if (spr[j].color.a > 0.5f) {
												StartCoroutine(NewColor(spr[j], new Color(0.8666667f, 0.8666667f, 0.8666667f, 1.0f), new Color(0.8666667f, 0.8666667f, 0.8666667f, 0.0f)));
											}
										}
									}
								}
							} else if (worldObjType == "Campfire") {
								if (!go.GetComponent<Animator>().GetBool("Fire")) {
									go.GetComponent<FireScript>().Fire = true;
									go.GetComponent<AudioSource>().loop = true;
									go.GetComponent<AudioSource>().clip = AllSounds[0];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetBool("Fire", true);
									capsuleColliders = go.GetComponents<CapsuleCollider>();
									int j;
									for (j = 0; j < capsuleColliders.Length; j++) {
										if (!capsuleColliders[j].isTrigger) {
											capsuleColliders[j].enabled = true;
											break;
										}
									}
									if (go.GetComponent<GoScript>().go != null) {
										if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.HotQuest) {
											GameManager.QuestCaveHot = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
										} else if (go.GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.ColdQuest) {
											GameManager.QuestCaveCold = go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
											go.GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
										}
									}
								}
							} else if (worldObjType == "Trash") {
								go.GetComponent<FireScript>().Fire = true;
								go.GetComponent<AudioSource>().loop = true;
								go.GetComponent<AudioSource>().clip = AllSounds[0];
								go.GetComponent<AudioSource>().Play();
								Animator[] anim = go.GetComponentsInChildren<Animator>();
								for (int j = 0; j < anim.Length; j++) {
									if (!anim[j].GetBool("Fire")) {
										anim[j].SetBool("Fire", true);
									}
								}
							} else if ((worldObjType == "Altar") && (go.GetComponent<AltarScript>().altarType == AltarType.Fire) && (!go.GetComponent<AltarScript>().Active)) {
								go.GetComponent<AudioSource>().Play();
								go.GetComponent<AltarScript>().Active = true;
								go.GetComponent<ParticleSystem>().Play();
								go.transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.red;
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									if (capsuleColliders[j].isTrigger) {
										capsuleColliders[j].enabled = false;
										break;
									}
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go.GetComponentInParent<AltarRuneScript>().Search();
							}
							break;
						//Freeze.
						case 4:
							myAudioSource.clip = DruidSounds[1];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast");
							StartCoroutine(LockControls());
							// Freeze works only on a pit that holds water; it sets state 2 and
							// disables all its capsules, so the frozen pit no longer blocks or
							// prompts.
							if (worldObjType == "Pit") {
								if (go.GetComponent<Animator>().GetBool("Water")) {
									go.GetComponent<AudioSource>().clip = AllSounds[2];
									go.GetComponent<AudioSource>().Play();
									go.GetComponent<Animator>().SetTrigger("Freeze");
									go.GetComponent<StateScript>().Num = 2;
									capsuleColliders = go.GetComponents<CapsuleCollider>();
									for (int j = 0; j < capsuleColliders.Length; j++) {
										capsuleColliders[j].enabled = false;
									}
									worldObjType = "";
									GameManager.CanvasGame.GetInterface().SetObjectName(null);
									GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								}
							} else if ((worldObjType == "Altar") && (go.GetComponent<AltarScript>().altarType == AltarType.Wind) && (!go.GetComponent<AltarScript>().Active)) {
								go.GetComponent<AudioSource>().Play();
								go.GetComponent<AltarScript>().Active = true;
								go.GetComponent<ParticleSystem>().Play();
								go.transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.cyan;
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									if (capsuleColliders[j].isTrigger) {
										capsuleColliders[j].enabled = false;
										break;
									}
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go.GetComponentInParent<AltarRuneScript>().Search();
							}
							break;
						//Bear.
						case 5:
							myAudioSource.clip = DruidSounds[2];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast_transform");
							StartCoroutine(LockControls());
							if (worldObjType == "Rock") {
								// Example: with the player at x 2 and the rock at 5, rockPos is 5
								// + 5 - 2 = 8, to the player's right. The rock's colliders go off
								// at once, and BearPushRock plays the crush later.
								rockPos = go.transform.position.x + go.transform.position.x - transform.position.x;
								// A rock to the right while facing left causes a flip.
								if ((rockPos > transform.position.x) && (facingLeft)) {
									Flip();
								} else if ((rockPos < transform.position.x) && (!facingLeft)) {
									Flip();
								}
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Bear_push");
								transformation = true;
								StartCoroutine(BearPushRock());
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									capsuleColliders[j].enabled = false;
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
							} else if (worldObjType == "Pillar") {
								// The push direction follows the pillar's side: +1 moves it toward
								// higher x. If the player and the pillar share the same x, there
								// is no flip and dir stays 1. BearPushPillar takes the pillar as a
								// parameter, so it keeps working after go changes.
								rockPos = go.transform.position.x + go.transform.position.x - transform.position.x;
								int dir = 1;
								if ((rockPos > transform.position.x) && (facingLeft)) {
									Flip();
								} else if ((rockPos < transform.position.x) && (!facingLeft)) {
									Flip();
								}
								if (rockPos > transform.position.x) {
									dir = 1;
								} else if (rockPos < transform.position.x) {
									dir = -1;
								}
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Bear_push");
								transformation = true;
								StartCoroutine(BearPushPillar(go, dir));
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
							}
							break;
						//Ground animal.
						case 6:
							myAudioSource.clip = DruidSounds[2];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast_transform");
							StartCoroutine(LockControls());
							// The mouse form passes only through trash that is not burning,
							// checked on the first child Animator. The target is the player's x
							// mirrored across the trash, so the run goes through it and ends as
							// far beyond it as the player started before it; for example, player 2
							// and trash 5 give a target of 8 with modX +1.
							if ((worldObjType == "Trash") && (!go.GetComponentInChildren<Animator>().GetBool("Fire"))) {
								DruidAnimalPos = go.transform.position.x + go.transform.position.x - transform.position.x;
								if ((DruidAnimalPos > transform.position.x) && (facingLeft)) {
									Flip();
								} else if ((DruidAnimalPos < transform.position.x) && (!facingLeft)) {
									Flip();
								}
								if (DruidAnimalPos > transform.position.x) {
									modX = 1;
								} else {
									modX = -1;
								}
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Mouse");
								GetComponent<SphereCollider>().enabled = false;
								StartCoroutine(MouseActive());
							}
							break;
						//Wolf.
						case 7:
							myAudioSource.clip = DruidSounds[2];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast_transform");
							StartCoroutine(LockControls());
							// The rabbits' colliders go off, they are marked Searched and the
							// prompt is cleared; WolfActive plays the scare and ends the
							// transformation itself, with no FixedUpdate motion flag.
							if (worldObjType == "Rabbit") {
								DruidAnimalPos = go.transform.position.x + go.transform.position.x - transform.position.x;
								if ((DruidAnimalPos > transform.position.x) && (facingLeft)) {
									Flip();
								} else if ((DruidAnimalPos < transform.position.x) && (!facingLeft)) {
									Flip();
								}
								capsuleColliders = go.GetComponents<CapsuleCollider>();
								for (int j = 0; j < capsuleColliders.Length; j++) {
									capsuleColliders[j].enabled = false;
								}
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetObjectName(null);
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								go.GetComponent<SearchObjectScript>().Searched = true;
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Wolf_roar");
								transformation = true;
								StartCoroutine(WolfActive());
							}
							break;
						//Underground animal.
						case 8:
							myAudioSource.clip = DruidSounds[2];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast_transform");
							StartCoroutine(LockControls());
							// A plain hole moves the player to the hole linked through GoScript
							// (DigActive 1), while nut and worm holes give one reward each (2 and
							// 3). Only the plain hole clears worldObjType and the button mode; the
							// others keep their prompt, and Searched stops a second reward.
							if (worldObjType == "Hole") {
								worldObjType = "";
								GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Dig");
								transformation = true;
								StartCoroutine(DigActive(1));
							} else if (worldObjType == "HoleWithNuts") {
								go.GetComponent<AudioSource>().clip = AllSounds[4];
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Dig");
								transformation = true;
								StartCoroutine(DigActive(2));
							} else if (worldObjType == "HoleWithWorms") {
								go.GetComponent<AudioSource>().clip = AllSounds[4];
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Dig");
								transformation = true;
								StartCoroutine(DigActive(3));
							}
							break;
						//Squirrel.
						case 9:
							myAudioSource.clip = DruidSounds[2];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast_transform");
							StartCoroutine(LockControls());
							if ((worldObjType == "Abyss")) {
								DruidAnimalPos = go.transform.position.x + go.transform.position.x - transform.position.x;
								if ((DruidAnimalPos > transform.position.x) && (facingLeft)) {
									Flip();
								} else if ((DruidAnimalPos < transform.position.x) && (!facingLeft)) {
									Flip();
								}
								// The jump starts 23 units before the abyss position when it lies
								// to the right, or 7.2 units past it when it lies to the left. For
								// example, an abyss at 50 reached from the left gives posX 27 and
								// an end at 57; reached from the right, it gives 57.2 and 27.2.
								if (DruidAnimalPos > transform.position.x) {
									modX = 1;
									posX = go.transform.position.x - 23;
								} else {
									modX = -1;
									posX = go.transform.position.x + 7.2f;
								}
								modY = 1;
								// The squirrel jump ends 30 units past posX, the jump start next to
								// the abyss that SquirrelActive moves the player to.
								DruidAnimalPos = posX + 30 * modX;

								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Squirrel_jump");
								GetComponent<SphereCollider>().enabled = false;
								StartCoroutine(SquirrelActive());
							}
							break;
						//Bird.
						case 0:
							myAudioSource.clip = DruidSounds[2];
							myAudioSource.Play();
							myAnimator.SetTrigger("Cast_transform");
							StartCoroutine(LockControls());
							if ((worldObjType == "Mountain")) {
								// Same side and facing logic as the other forms; BirdActive later
								// lifts the player to y 10 and halves its scale before the flight.
								DruidAnimalPos = go.transform.position.x + go.transform.position.x - transform.position.x;
								if ((DruidAnimalPos > transform.position.x) && (facingLeft)) {
									Flip();
								} else if ((DruidAnimalPos < transform.position.x) && (!facingLeft)) {
									Flip();
								}
								if (DruidAnimalPos > transform.position.x) {
									modX = 1;
								} else {
									modX = -1;
								}
								modY = 1;
								myAnimator.SetBool("Transform", true);
								myAnimator.SetTrigger("Bird");
								GetComponent<SphereCollider>().enabled = false;
								StartCoroutine(BirdActive());
							}
							break;
						}
					}
				//Skill change control by Keybord.
				} else if (Input.GetKeyDown(KeyCode.Alpha1) && (SaveLoadScript.Nodes.Skills[1])) {
					// Number keys 1 to 9 and 0 select the skill with that index only when it is
					// unlocked in the save data; the first matching key in this chain wins.
					GameManager.ActiveSkill = 1;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha2) && (SaveLoadScript.Nodes.Skills[2])) {
					GameManager.ActiveSkill = 2;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha3) && (SaveLoadScript.Nodes.Skills[3])) {
					GameManager.ActiveSkill = 3;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha4) && (SaveLoadScript.Nodes.Skills[4])) {
					GameManager.ActiveSkill = 4;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha5) && (SaveLoadScript.Nodes.Skills[5])) {
					GameManager.ActiveSkill = 5;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha6) && (SaveLoadScript.Nodes.Skills[6])) {
					GameManager.ActiveSkill = 6;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha7) && (SaveLoadScript.Nodes.Skills[7])) {
					GameManager.ActiveSkill = 7;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha8) && (SaveLoadScript.Nodes.Skills[8])) {
					GameManager.ActiveSkill = 8;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha9) && (SaveLoadScript.Nodes.Skills[9])) {
					GameManager.ActiveSkill = 9;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				} else if (Input.GetKeyDown(KeyCode.Alpha0) && (SaveLoadScript.Nodes.Skills[0])) {
					GameManager.ActiveSkill = 0;
					GameManager.CanvasGame.GetInterface().SetWhellRotating();
				//Skill change control by Controller.
				} else if ((!pressSkill) && (Input.GetAxis ("LB") > 0f)) {
					// LB steps down, from ActiveSkill - 1 toward 1, to the nearest skill whose
					// wheel icon is active; from skill 0 it wraps to 9 if that icon is active, and
					// at skill 1 nothing happens. For example, with skills 1, 3 and 4 active and 4
					// selected, LB selects 3.
					if (GameManager.ActiveSkill > 1) {
						for (int i = GameManager.ActiveSkill - 1; i >= 1; i--) {
							if (GameManager.CanvasGame.GetInterface().GetSkill(i).gameObject.activeSelf) {
								GameManager.ActiveSkill = i;
								GameManager.CanvasGame.GetInterface().SetWhellRotating();
								pressSkill = true;
								break;
							}
						}
					} else if ((GameManager.ActiveSkill == 0) && (GameManager.CanvasGame.GetInterface().GetSkill(9).gameObject.activeSelf)) {
						GameManager.ActiveSkill = 9;
						GameManager.CanvasGame.GetInterface().SetWhellRotating();
						pressSkill = true;
					}
				}
				// RB is checked apart from the chain above, so it also runs in a frame that
				// handled a use press, but a pressSkill set by LB in the same frame blocks it. It
				// steps up to the nearest active icon up to 9; from 9 it wraps to 0, and from 0
				// the search starts at 1.
				if ((!pressSkill) && (Input.GetAxis ("RB") > 0f)) {
					if (GameManager.ActiveSkill < 9) {
						for (int i = GameManager.ActiveSkill + 1; i <= 9; i++) {
							if (GameManager.CanvasGame.GetInterface().GetSkill(i).gameObject.activeSelf) {
								GameManager.ActiveSkill = i;
								GameManager.CanvasGame.GetInterface().SetWhellRotating();
								pressSkill = true;
								break;
							}
						}
					} else if ((GameManager.ActiveSkill == 9) && (GameManager.CanvasGame.GetInterface().GetSkill(0).gameObject.activeSelf)) {
						GameManager.ActiveSkill = 0;
						GameManager.CanvasGame.GetInterface().SetWhellRotating();
						pressSkill = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs at the physics rate: during a transformation it replaces rigidbody motion with fixed
	/// per-step translations, and otherwise it maps the input axes to velocity.
	/// </summary>
	void FixedUpdate () {
		//Transformation.
		if ((GameManager.GameState == States.Game) && (transformation)) {
			// Zeroing the velocity every step keeps physics from moving the player during a
			// transformation, so only the Translate calls below do.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			if (mouse) {
				//Mouse run.
				if ((DruidAnimalPos * modX - transform.position.x * modX) <= 0) {
					// For modX +1 the test means x >= target, and for -1 it means x <= target;
					// multiplying by modX lets one expression cover both. On arrival the form
					// ends, the transform clip plays and the sphere collider comes back.
					transformation = false;
					mouse = false;
					myAnimator.SetBool("Transform", false);
					myAudioSource.loop = false;
					myAudioSource.clip = DruidSounds[2];
					myAudioSource.Play();
					GetComponent<SphereCollider>().enabled = true;
				} else {
					// Time.deltaTime inside FixedUpdate returns the fixed step, so the mouse runs
					// at 5 units per second.
					transform.Translate(Time.deltaTime * 5f * modX, 0, 0);
				}
			} else if (squirrel) {
				//Squirrel jump.
				if ((DruidAnimalPos * modX - transform.position.x * modX) <= 0) {
					transformation = false;
					squirrel = false;
					// The jump can end in the middle of a hop, so y is reset to ground level 0.
					transform.position = new Vector3(transform.position.x, 0, transform.position.z);
					myAnimator.SetBool("Transform", false);
					myAudioSource.loop = false;
					myAudioSource.clip = DruidSounds[2];
					myAudioSource.Play();
					GetComponent<SphereCollider>().enabled = true;
					if (worldObjType == "Abyss") {
						worldObjType = "";
						GameManager.CanvasGame.GetInterface().SetObjectName(null);
					}
				} else {
					//Default jump.
					if (modY == 1) {
						// Each step moves 0.1 along x; y rises by 0.03 per step until it reaches
						// 0.5, then falls by 0.03 per step to 0 or below, so the squirrel hops
						// again and again. A 30-unit jump takes 300 physics steps.
						if (transform.position.y < 0.5) {
							transform.Translate(0.1f * modX, 0.03f, 0);
						} else {
							transform.Translate(0.1f * modX, 0, 0);
							modY = -1;
						}
					} else if (modY == -1) {
						if (transform.position.y > 0) {
							transform.Translate(0.1f * modX, -0.03f, 0);
						} else {
							transform.Translate(0.1f * modX, 0, 0);
							modY = 1;
						}
					}
				}
			} else if (bird) {
				//Flying.
				if (((DruidAnimalPos + 5f) * modX - transform.position.x * modX) <= 0) {
					// The flight ends 5 units past DruidAnimalPos in the direction of travel. The
					// scale goes back to 1 while the sign of x is kept, so the facing survives the
					// halved scale set by BirdActive.
					transformation = false;
					bird = false;
					transform.position = new Vector3(transform.position.x, 0, transform.position.z);
					transform.localScale = new Vector3(1f * Mathf.Sign(transform.localScale.x), 1, 1);
					myAnimator.SetBool("Transform", false);
					myAudioSource.loop = false;
					myAudioSource.clip = DruidSounds[2];
					myAudioSource.Play();
					GetComponent<SphereCollider>().enabled = true;
				} else {
					// Each step moves the bird 0.3 plus 0.05 along x, 0.35 in total, and it bobs
					// between y 10.5 and 12 at 0.1 per step, starting from the y of 10 set by
					// BirdActive.
					transform.Translate(0.3f * modX, 0.0f, 0);
					if (modY == 1) {
						if (transform.position.y < 12) {
							transform.Translate(0.05f * modX, 0.1f, 0);
						} else {
							transform.Translate(0.05f * modX, 0, 0);
							modY = -1;
						}
					} else if (modY == -1) {
						if (transform.position.y > 10.5) {
							transform.Translate(0.05f * modX, -0.1f, 0);
						} else {
							transform.Translate(0.05f * modX, 0, 0);
							modY = 1;
						}
					}
				}
			}

		//Move Druid.
		} else if ((GameManager.GameState == States.Game) && (!transformation) && (!controlsLocked)) {
			// Walking is blocked during any control lock. Full input gives 15.4 units per second
			// on x (11 * 1.4) and 22 on z (11 * 2), and y velocity is forced to 0.
			float h = CnInputManager.GetAxis ("Horizontal");
			float v = CnInputManager.GetAxis ("Vertical");
			// Vertical input feeds either Speed_up or Speed_down and zeroes the other, so only one
			// vertical animation value is non-zero at a time.
			myAnimator.SetFloat("Speed_right", Mathf.Abs (h));
			if (v < 0) {
				myAnimator.SetFloat("Speed_down", Mathf.Abs (v));
				myAnimator.SetFloat("Speed_up", 0);
			} else {
				myAnimator.SetFloat("Speed_up", Mathf.Abs (v));
				myAnimator.SetFloat("Speed_down", 0);
			}
			GetComponent<Rigidbody>().velocity = new Vector3 (h * maxSpeed * 1.4f, 0f, v * maxSpeed * 2);

			//Sound run.
			if ((!myAudioSource.isPlaying) && ((v != 0) || (h != 0))) {
				// With input and nothing playing, the walking clip starts looping. Every other
				// step clears loop, so a playing clip stops at its natural end and the next step
				// with input starts it again.
				myAudioSource.clip = DruidSounds[8];
				myAudioSource.loop = true;
				myAudioSource.Play();
			} else {
				myAudioSource.loop = false;
			}

			//Sprite flip.
			if ((h > 0) && facingLeft) {
				// Facing follows horizontal input only, so zero input keeps the current facing.
				Flip ();
			} else if ((h < 0) && !facingLeft) {
				Flip ();
			}
		}
	}

	/// <summary>
	/// Makes the player face left, flipping only when needed.
	/// </summary>
	public void FlipDown() {
		if (!facingLeft) {
			Flip();
		}
	}

	/// <summary>
	/// Facing is held both in facingLeft and in the sign of localScale.x, and Flip changes the two
	/// together.
	/// </summary>
	void Flip () {
		facingLeft = !facingLeft;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	/// <summary>
	/// Entry point for the on-screen use button; Update handles the press.
	/// </summary>
	public void UsePress() {
		UseClick = true;
	}

	//Activate objects.
	void OnTriggerEnter(Collider myTrigger) {
		// Only tagged trigger colliders count. The newest one replaces go and worldObjType, so
		// with overlapping triggers the last one entered is the target.
		if ((myTrigger.CompareTag("Untagged")) || (!myTrigger.isTrigger)) {
			return;
		}
		worldObjType = myTrigger.tag;
		go = myTrigger.gameObject;
		// The shown name comes from the localization key ANIMALNAME_ plus Name, or OBSTACLESNAME_
		// plus NewName, for the current language. The button mode is 2 for animals other than the
		// Owl and the Master, 1 for the listed pick-ups and 3 for other named objects; elsewhere,
		// 0 clears it.
		if ((myTrigger.GetComponent<AnimalScript>()) && (GameManager.CanvasGame != null)) {
			GameManager.CanvasGame.GetInterface().SetObjectName(GameManager.LocalizeText["ANIMALNAME_" + go.GetComponent<AnimalScript>().Name][GameManager.Language]);
			if ((!myTrigger.CompareTag("Owl")) && (!myTrigger.CompareTag("Master"))) {
				GameManager.CanvasGame.GetInterface().SetUseButtonMob(2);
			}
		} else if ((myTrigger.GetComponent<ObjectInfo>()) && (GameManager.CanvasGame != null)) {
			GameManager.CanvasGame.GetInterface().SetObjectName(GameManager.LocalizeText["OBSTACLESNAME_" + go.GetComponent<ObjectInfo>().NewName][GameManager.Language]);
			if ((myTrigger.CompareTag("BushWithBerries")) || (myTrigger.CompareTag("Apple")) || (myTrigger.CompareTag("Mushroom")) ||
				(myTrigger.CompareTag("Wood")) || (myTrigger.CompareTag("MagicMushroom")) || (myTrigger.CompareTag("AltarRune")) ||
				(myTrigger.CompareTag("AltarWithRune")) || (myTrigger.CompareTag("Fireplace"))) {

				GameManager.CanvasGame.GetInterface().SetUseButtonMob(1);
			} else {
				GameManager.CanvasGame.GetInterface().SetUseButtonMob(3);
			}
		}
		//Owl animation.
		if (myTrigger.CompareTag("Owl")) {
			// The Owl and Master scenes start on contact rather than on a use press, and each sets
			// its own dialog height first.
			dialogPosY = 100f;
			StartCoroutine (TalkWithOwl(go));
		//Master animation.
		} else if (myTrigger.CompareTag("Master")) {
			dialogPosY = 155f;
			StartCoroutine (TalkWithMaster(go));
		}
	}

	//Disable objects.
	void OnTriggerExit(Collider myTrigger) {
		// Leaving a trigger clears the target only when it is the current go; for example,
		// entering B while inside A and then leaving A keeps B as the target.
		if ((myTrigger.CompareTag("Untagged")) || (!myTrigger.isTrigger)) {
			return;
		}
		if (myTrigger.gameObject == go) {
			worldObjType = "";
			if (GameManager.CanvasGame != null) {
				GameManager.CanvasGame.GetInterface().SetObjectName(null);
				GameManager.CanvasGame.GetInterface().SetUseButtonMob(0);
			}
		}
	}

	/// <summary>
	/// Locks walking and skills for 1.6 s. After 0.1 s the velocity is cleared, so the pick or cast
	/// animation plays in place. Overlapping calls can end the lock early, since the first one to
	/// finish sets controlsLocked back to false.
	/// </summary>
	IEnumerator LockControls() {
		controlsLocked = true;
		yield return new WaitForSeconds(0.1f);
		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);

		yield return new WaitForSeconds(1.5f);
		controlsLocked = false;
	}

	/// <summary>
	/// Waits 1.5 s for the cast animation, then starts the looping run clip and hands motion to
	/// FixedUpdate by setting mouse and transformation.
	/// </summary>
	IEnumerator MouseActive() {
		yield return new WaitForSeconds(1.5f);
		myAudioSource.loop = true;
		myAudioSource.clip = DruidSounds[5];
		myAudioSource.Play();
		mouse = true;
		transformation = true;
	}

	/// <summary>
	/// The whole wolf sequence is timed here: after 2 s the roar loop starts, after 1 s more the
	/// rabbit sound stops, then each child Animator's RabbitScript.Jumping runs with 0.2 s between
	/// them, and 1 s later the form ends. It reads the shared go field, so go must still hold the
	/// rabbit group when it resumes, and every child with an Animator needs a RabbitScript.
	/// </summary>
	IEnumerator WolfActive() {
		yield return new WaitForSeconds(2f);
		myAudioSource.loop = true;
		myAudioSource.clip = DruidSounds[3];
		myAudioSource.Play();
		yield return new WaitForSeconds(1f);
		go.GetComponent<AudioSource>().Stop();
		Animator[] anim = go.GetComponentsInChildren<Animator>();
		for (int i = 0; i < anim.Length; i++) {
			anim[i].gameObject.GetComponent<RabbitScript>().Jumping();
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1f);
		myAnimator.SetBool("Transform", false);
		myAudioSource.loop = false;
		myAudioSource.clip = DruidSounds[2];
		myAudioSource.Play();
		transformation = false;
	}

	/// <summary>
	/// After 2 s, places the player at the jump start posX, at ground level and 4.66 less in z than
	/// the abyss, and then FixedUpdate runs the jump.
	/// </summary>
	IEnumerator SquirrelActive() {
		yield return new WaitForSeconds(2f);
		myAudioSource.loop = true;
		myAudioSource.clip = DruidSounds[6];
		myAudioSource.Play();
		transform.position = new Vector3 (posX, 0, go.transform.position.z - 4.66f);
		squirrel = true;
		transformation = true;
	}

	/// <summary>
	/// After 1.7 s, lifts the player to y 10, halves both scale axes while keeping the sign of x,
	/// and clears the prompt; FixedUpdate restores y and the scale on landing.
	/// </summary>
	IEnumerator BirdActive() {
		yield return new WaitForSeconds(1.7f);
		myAudioSource.loop = true;
		myAudioSource.clip = DruidSounds[7];
		myAudioSource.Play();
		transform.position = new Vector3(transform.position.x, 10, transform.position.z);
		transform.localScale = new Vector3(0.5f * transform.localScale.x, 0.5f, 1f);
		bird = true;
		transformation = true;
		worldObjType = "";
		GameManager.CanvasGame.GetInterface().SetObjectName(null);
	}

	/// <summary>
	/// Timeline: after 2 s the push clip plays, after 0.5 s more the rock gets Crush, 1 s later the
	/// animation reverts, and 1 s after that transformation clears and go is dropped, 4.5 s in all.
	/// Like WolfActive, it works on the shared go.
	/// </summary>
	IEnumerator BearPushRock() {
		yield return new WaitForSeconds(2f);
		myAudioSource.clip = DruidSounds[4];
		myAudioSource.Play();
		yield return new WaitForSeconds(0.5f);
		go.GetComponent<AudioSource>().Play();
		go.GetComponent<Animator>().SetTrigger("Crush");
		go.GetComponent<SearchObjectScript>().Searched = true;
		yield return new WaitForSeconds(1f);
		myAnimator.SetBool("Transform", false);
		myAudioSource.clip = DruidSounds[2];
		myAudioSource.Play();
		yield return new WaitForSeconds(1f);
		transformation = false;
		go = null;
	}

	/// <summary>
	/// Pushes after 2.5 s unless the pillar is at an end of its track: from Position 1 it cannot
	/// move by -1, and from 4 it cannot move by +1. Transformation clears 5.6 s after the start,
	/// whether or not the pillar moved.
	/// </summary>
	IEnumerator BearPushPillar(GameObject pillar, int Dir) {
		yield return new WaitForSeconds(2f);
		myAudioSource.clip = DruidSounds[4];
		myAudioSource.Play();
		yield return new WaitForSeconds(0.5f);
		if (((pillar.GetComponent<PillarScript>().Position != 1) || (Dir != -1)) && ((pillar.GetComponent<PillarScript>().Position != 4) || (Dir != 1))) {
			StartCoroutine(PillarMove(pillar, Dir));
		}
		yield return new WaitForSeconds(1.5f);
		myAnimator.SetBool("Transform", false);
		myAudioSource.clip = DruidSounds[2];
		myAudioSource.Play();
		yield return new WaitForSeconds(1.6f);
		transformation = false;
		go = null;
	}

	/// <summary>
	/// Frees only the x position, sets velocity 10 * Dir and checks every 0.1 s until the pillar
	/// passes newPos, then snaps it there and locks all axes. For example, local x 0 and Dir +1
	/// give a target of 13.37, about 1.34 s at 10 units per second; any overshoot between checks is
	/// undone by the snap.
	/// </summary>
	IEnumerator PillarMove(GameObject pillar, int Dir) {
		pillar.GetComponent<AudioSource>().Play();
		pillar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		float newPos = pillar.transform.localPosition.x + 13.37f * Dir;
		pillar.GetComponent<Rigidbody>().velocity = new Vector3(10 * Dir, 0, 0);
		if (Dir == 1) {
			while (pillar.transform.localPosition.x < newPos) {
				yield return new WaitForSeconds(0.1f);
			}
			// Position counts the pillar's slot, and the end check in BearPushPillar keeps it
			// within 1 to 4.
			pillar.GetComponent<PillarScript>().Position++;
		} else if (Dir == -1) {
			while (pillar.transform.localPosition.x > newPos) {
				yield return new WaitForSeconds(0.1f);
			}
			pillar.GetComponent<PillarScript>().Position--;
		}
		pillar.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		pillar.transform.localPosition = new Vector3(newPos, -0.03f, 0.3f);
		pillar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		// The gates are checked again after every move until they are open.
		if (!pillar.GetComponentInParent<PuzzleGatesScript>().Open) {
			pillar.GetComponentInParent<PuzzleGatesScript>().CheckPillars();
		}
	}

	/// <summary>
	/// holeKind is 1 for a plain hole that moves the player, 2 for nuts and 3 for worms. The
	/// coroutine waits frame by frame until the layer-0 clip is the dig-in clip, moves the player
	/// onto the hole, and then waits for the dig-out clip before it applies the outcome.
	/// </summary>
	IEnumerator DigActive(int holeKind) {
		while (myAnimator.GetCurrentAnimatorClipInfo (0)[0].clip.name != "Mole Dig_in") {
			yield return new WaitForEndOfFrame();
		}
		transform.position = new Vector3(go.transform.position.x, 0, go.transform.position.z + 1f);
		go.GetComponent<AudioSource>().Play();
		while (myAnimator.GetCurrentAnimatorClipInfo (0)[0].clip.name != "Mole Dig_out") {
			yield return new WaitForEndOfFrame();
		}
		if (holeKind == 1) {
			// Moves to the hole linked through GoScript, 1 unit beyond it in z, matching how the
			// player is placed on the entry hole.
			transform.position = new Vector3(go.GetComponent<GoScript>().go.transform.position.x, 0, go.GetComponent<GoScript>().go.transform.position.z + 1f);
		} else if (holeKind == 2) {
			// Searched lets each nut or worm hole pay out once; a later dig still plays the
			// animation.
			if (!go.GetComponent<SearchObjectScript>().Searched) {
				go.GetComponent<AudioSource>().clip = DruidSounds[0];
				go.GetComponent<AudioSource>().Play();
				GameManager.QuestItemNuts++;
				GameManager.CanvasGame.GetInterface().SetItem(4, GameManager.QuestItemNuts, true);
				go.GetComponent<SearchObjectScript>().Searched = true;
			}
		} else if (holeKind == 3) {
			if (!go.GetComponent<SearchObjectScript>().Searched) {
				go.GetComponent<AudioSource>().clip = DruidSounds[0];
				go.GetComponent<AudioSource>().Play();
				GameManager.QuestItemWorms++;
				GameManager.CanvasGame.GetInterface().SetItem(6, GameManager.QuestItemWorms, true);
				go.GetComponent<SearchObjectScript>().Searched = true;
			}
		}
		// The animation reverts at once, and the transform clip and the end of the transformation
		// follow 1.5 s later.
		myAnimator.SetBool("Transform", false);
		yield return new WaitForSeconds(1.5f);
		myAudioSource.clip = DruidSounds[2];
		myAudioSource.Play();
		transformation = false;
	}

	/// <summary>
	/// The dialog follows the saved quest state. State 0 plays the lines QUEST_n_0_i in order until
	/// a key is missing and moves to 1; states 1 and 3 play a single line; state 2 plays
	/// QUEST_n_2_i with the QuestFinish animation and moves to 3. Each line stays up for the time
	/// SetDialogWindow returns.
	/// </summary>
	IEnumerator TalkWithAnimal(GameObject Animal) {
		animal = Animal;
		speak = true;
		Animal.GetComponent<AudioSource>().Play();
		float time = 0;
		Animal.GetComponent<Animator>().SetBool("Talk", true);
		int QuestNum = Animal.GetComponent<AnimalScript>().QuestNum;
		int questState = SaveLoadScript.Nodes.Animals[QuestNum - 1];
		if (questState == 0) {
			SaveLoadScript.Nodes.Animals[QuestNum - 1]++;
			for (int i = 0; GameManager.LocalizeText.ContainsKey("QUEST_" + QuestNum + "_0_" + i); i++) {
				SetDialogWindow(Animal, GameManager.LocalizeText["QUEST_" + QuestNum + "_0_" + i][GameManager.Language], out time);
				yield return new WaitForSeconds(time);
			}
			Animal.GetComponent<Animator>().SetBool("Talk", false);
		} else if (questState == 1) {
			SetDialogWindow(Animal, GameManager.LocalizeText["QUEST_" + QuestNum + "_1"][GameManager.Language], out time);
			yield return new WaitForSeconds(time);
			Animal.GetComponent<Animator>().SetBool("Talk", false);
		} else if (questState == 2) {
			SaveLoadScript.Nodes.Animals[QuestNum - 1]++;
			Animal.GetComponent<Animator>().SetBool("QuestFinish", true);
			for (int i = 0; GameManager.LocalizeText.ContainsKey("QUEST_" + QuestNum + "_2_" + i); i++) {
				SetDialogWindow(Animal, GameManager.LocalizeText["QUEST_" + QuestNum + "_2_" + i][GameManager.Language], out time);
				yield return new WaitForSeconds(time);
			}
			Animal.GetComponent<Animator>().SetBool("Talk", false);
			Animal.GetComponent<Animator>().SetBool("QuestFinish", false);
		} else if (questState == 3) {
			SetDialogWindow(Animal, GameManager.LocalizeText["QUEST_" + QuestNum + "_3"][GameManager.Language], out time);
			yield return new WaitForSeconds(time);
			Animal.GetComponent<Animator>().SetBool("Talk", false);
		}

		Animal.GetComponent<AudioSource>().Stop();
		speak = false;
		animal = null;
		if (GameManager.CanvasGame != null) {
			GameManager.CanvasGame.GetInterface().SetDialogWindow(false);
		}

		//Save to Game.
		if (SaveLoadScript.Nodes != null) {
			// Saves after every animal talk, so the state changes made by the talk and by the
			// quest switch are stored.
			GameManager.GameController.Save(false);
		}
	}

	/// <summary>
	/// Marks the owl's quest as finished (3) at the start, disables its collider and clears the
	/// prompt. After the intro lines it triggers Fly, moves left at 12 units per second for 5 s and
	/// is then deactivated.
	/// </summary>
	IEnumerator TalkWithOwl(GameObject Animal) {
		int QuestNum = Animal.GetComponent<AnimalScript>().QuestNum;
		if (SaveLoadScript.Nodes != null) {
			SaveLoadScript.Nodes.Animals[QuestNum - 1] = 3;
		}
		Animal.GetComponent<CapsuleCollider>().enabled = false;
		worldObjType = "";
		if (GameManager.CanvasGame != null) {
			GameManager.CanvasGame.GetInterface().SetObjectName(null);
		}
		// Stops the current motion and walking animations; controls are not locked here, so input
		// in the next physics step moves the player again.
		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
		myAnimator.SetFloat("Speed_right", 0);
		myAnimator.SetFloat("Speed_up", 0);
		myAnimator.SetFloat("Speed_down", 0);

		animal = Animal;
		speak = true;
		Animal.GetComponent<AudioSource>().Play();
		float time = 0;
		Animal.GetComponent<Animator>().SetBool("Talk", true);
		for (int i = 0; GameManager.LocalizeText.ContainsKey("QUEST_" + QuestNum + "_0_" + i); i++) {
			SetDialogWindow(Animal, GameManager.LocalizeText["QUEST_" + QuestNum + "_0_" + i][GameManager.Language], out time);
			yield return new WaitForSeconds(time);
		}
		Animal.GetComponent<Animator>().SetBool("Talk", false);

		Animal.GetComponent<AudioSource>().Stop();
		speak = false;
		animal = null;
		if (GameManager.CanvasGame != null) {
			GameManager.CanvasGame.GetInterface().SetDialogWindow(false);
		}
		Animal.GetComponent<Animator>().SetTrigger("Fly");
		Animal.GetComponent<Rigidbody>().velocity = new Vector3(-12, 0, 0);

		//Save to Game.
		if (SaveLoadScript.Nodes != null) {
			GameManager.GameController.Save(false);
		}

		yield return new WaitForSeconds(5f);
		Animal.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		Animal.SetActive(false);
	}

	/// <summary>
	/// Final scene: saves first with true, locks controls and clears the prompt, plays the Master's
	/// intro, and picks the ending from the magic mushroom count.
	/// </summary>
	IEnumerator TalkWithMaster(GameObject Animal) {
		//Save to Game.
		if (SaveLoadScript.Nodes != null) {
			GameManager.GameController.Save(true);
		}

		worldObjType = "";
		if (GameManager.CanvasGame != null) {
			GameManager.CanvasGame.GetInterface().SetObjectName(null);
		}
		// controlsLocked is never reset here. The player stays locked until the scene is reloaded.
		controlsLocked = true;
		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
		myAnimator.SetFloat("Speed_right", 0);
		myAnimator.SetFloat("Speed_up", 0);
		myAnimator.SetFloat("Speed_down", 0);

		animal = Animal;
		Animal.GetComponent<Animator>().SetTrigger("Master");
		yield return new WaitForSeconds(0.01f);
		speak = true;
		Animal.GetComponent<AudioSource>().Play();
		float time = 0;

		yield return new WaitForSeconds(2.5f);
		Animal.GetComponent<AudioSource>().loop = true;
		Animal.GetComponent<AudioSource>().clip = AllSounds[3];
		Animal.GetComponent<AudioSource>().Play();
		// Set 2.5 s into the scene, together with the Master's looping clip.
		Master = true;

		int QuestNum = Animal.GetComponent<AnimalScript>().QuestNum;
		if (GameManager.LocalizeText != null) {
			for (int i = 0; GameManager.LocalizeText.ContainsKey("QUEST_" + QuestNum + "_0_" + i); i++) {
				SetDialogWindow(Animal, GameManager.LocalizeText["QUEST_" + QuestNum + "_0_" + i][GameManager.Language], out time);
				yield return new WaitForSeconds(time);
			}
		}

		//Ending to explorer.
		int endingLine = 0;
		float currTime = 0;
		// With 21 or more magic mushrooms, four lines GAMEENDING2_0 to 3 play, then GameState
		// becomes SecretEnd and the secret end panel opens; the coroutine checks every frame until
		// something else changes GameState, then resumes the Master's sound and shows FINALTEXT.
		// With fewer, two lines GAMEENDING1_0 and 1 play.
		if (GameManager.MagicMushroomCount >= 21) {
			while (endingLine < 4) {
				SetDialogWindow(Animal, GameManager.LocalizeText["GAMEENDING2_" + endingLine][GameManager.Language], out time);
				yield return new WaitForSeconds(time);
				endingLine++;
			}
			Animal.GetComponent<AudioSource>().Stop();
			GameManager.GameState = States.SecretEnd;
			if (GameManager.CanvasGame != null) {
				GameManager.CanvasGame.GetSecretEndPanel().SetSecretEnd();
			}
			while (GameManager.GameState == States.SecretEnd) {	//Waiting for action.
				yield return null;
			}
			Animal.GetComponent<AudioSource>().Play();
			SetDialogWindow(Animal, GameManager.LocalizeText["FINALTEXT"][GameManager.Language], out time);
			yield return new WaitForSeconds(time);
		//Ending to master.
		} else {
			while (endingLine < 2) {
				SetDialogWindow(Animal, GameManager.LocalizeText["GAMEENDING1_" + endingLine][GameManager.Language], out time);
				yield return new WaitForSeconds(time);
				endingLine++;
			}
		}

		Animal.GetComponent<AudioSource>().Stop();
		speak = false;
		animal = null;

		// Two seconds after the last line, the end panel fades in over 3 s, with alpha equal to
		// elapsed time over 3; for example, it is 0.5 at 1.5 s.
		yield return new WaitForSeconds(2f);

		currTime = 0f;
		time = 3f;
		GameManager.CanvasGame.GetEndPanel().SetActive(true);
		GameManager.CanvasGame.GetEndPanel().GetComponent<CanvasGroup>().alpha = 0f;
		do {
			GameManager.CanvasGame.GetEndPanel().GetComponent<CanvasGroup>().alpha = currTime / time;
			currTime += Time.deltaTime;
			yield return null;
		} while (currTime <= time);
		// The loop writes alpha before it adds the frame time, so its last value can fall short of
		// 1; full opacity is set here.
		GameManager.CanvasGame.GetEndPanel().GetComponent<CanvasGroup>().alpha = 1f;

		// After 5 s on the end panel, the in-game UI is turned off, the main menu opens on its
		// credits and scene 0 loads asynchronously.
		yield return new WaitForSeconds(5f);

		GameManager.CanvasGame.GetInterface().DisableAll();
		GameManager.CanvasGame.GetInterface().gameObject.SetActive(false);
		GameManager.CanvasGame.SetMainMenuActive(true);
		GameManager.CanvasGame.GetEndPanel().SetActive(false);
		GameManager.CanvasGame.GetMainMenu().GetComponent<MainMenuScript>().Credits();

		SceneManager.LoadSceneAsync(0);
	}

	/// <summary>
	/// Shows str and returns its display time by length: up to 33 characters gives 3.5 s, 34 to 61
	/// gives 4.5 s, 62 to 103 gives 5.5 s and anything longer 6.5 s; a 70-character line gets 5.5
	/// s. The window sits above Animal at dialogPosY scaled by Screen.height/768, so 140 on a
	/// 1080-pixel screen lifts it 196.875 pixels.
	/// </summary>
	void SetDialogWindow(GameObject Animal, string str, out float time) {
		time = 3.5f;
		GameManager.CanvasGame.GetInterface().SetDialogText(str);
		if ((str.Length > 33) && (str.Length <= 61)) {
			time = 4.5f;
		} else if ((str.Length > 61) && (str.Length <= 103)) {
			time = 5.5f;
		} else if (str.Length > 103) {
			time = 6.5f;
		}
		AnimalPos = cam.WorldToScreenPoint(Animal.transform.position);
		GameManager.CanvasGame.GetInterface().SetDialogWindowPos(new Vector2(AnimalPos.x, AnimalPos.y + dialogPosY * (Screen.height / 768f)));
		GameManager.CanvasGame.GetInterface().SetDialogWindow(true);
	}

	/// <summary>
	/// Fades sprite from colour a to colour b over 0.8 s, one step per frame; Color.Lerp clamps its
	/// t to the range 0 to 1.
	/// </summary>
	IEnumerator NewColor(SpriteRenderer sprite, Color a, Color b) {
		float currTime = 0;
		float time = 0.8f;
		do { // Slowly change transparency.
			sprite.color = Color.Lerp(a, b, currTime / time);
			currTime += Time.deltaTime;
			yield return null;
		} while (currTime <= time);
	}
}

/*
 * Runs the game's persistent UI canvas and restores a saved game into the scene at build index 1.
 * Awake makes the first instance the singleton in GameManager.CanvasGame, and the Get methods
 * create each panel from its prefab on first use and set its draw order. Update switches between
 * gameplay, the pause menu and the map by reading and writing GameManager.GameState and
 * Time.timeScale. LoadScene waits for scene 1 to load, then goes through the arrays in
 * SaveLoadScript.Nodes. Each saved flag or number is applied to the object at the same index in
 * GameManager.GameController's arrays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class UIController : MonoBehaviour
{
    #region VARIABLES
    [Header("Desktop UI")]
    [SerializeField]
    private GameObject MainMenu = null;
    [SerializeField]
    private GameObject InterfacePanel = null;
    [SerializeField]
    private GameObject HistoryPanel = null;
    [SerializeField]
    private GameObject DemoThanksPanel = null;
    [SerializeField]
    private GameObject MenuPanel = null;
    [SerializeField]
    private GameObject SettingsPanel = null;
    [SerializeField]
    private GameObject CreditsPanel = null;
    [SerializeField]
    private GameObject EndPanel = null;
    [SerializeField]
    private GameObject SecretEndPanel = null;
    [SerializeField]
    private GameObject ConfirmWindow = null;
    [SerializeField]
    private GameObject MapPanel = null;
    /// <summary>
    /// Every Get method below creates its panel from one of these prefabs, not from the fields
    /// under the Desktop UI header.
    /// </summary>
    [Header("Mobile UI")]
    [SerializeField]
    private GameObject MainMenuMob = null;
    [SerializeField]
    private GameObject InterfacePanelMob = null;
    [SerializeField]
    private GameObject HistoryPanelMob = null;
    [SerializeField]
    private GameObject DemoThanksPanelMob = null;
    [SerializeField]
    private GameObject MenuPanelMob = null;
    [SerializeField]
    private GameObject SettingsPanelMob = null;
    [SerializeField]
    private GameObject CreditsPanelMob = null;
    [SerializeField]
    private GameObject EndPanelMob = null;
    [SerializeField]
    private GameObject SecretEndPanelMob = null;
    [SerializeField]
    private GameObject ConfirmWindowMob = null;
    [SerializeField]
    private GameObject MapPanelMob = null;
    [Header("Other")]
    [SerializeField]
    private GameObject _cam = null;
    [SerializeField]
    private GameObject _bg = null;
    /// <summary>
    /// Each field in this group caches the instance made by its Get method, so each panel is
    /// created at most once. Unity's overloaded null check treats a destroyed object as null, so a
    /// destroyed panel is created again on its next Get call.
    /// </summary>
    private GameObject _mainMenuPanel = null;
    /// <summary>
    /// Taken from the main menu when it is created. The load coroutines hide it once scene 1 is
    /// ready, so GetMainMenu must have run before them; Awake makes that call.
    /// </summary>
    private GameObject _blockedPanel = null;
    private GameObject _confirmWindow = null;
    private GameObject _menuPanel = null;
    private GameObject _mapPanel = null;
    private GameObject _demoThanksPanel = null;
    private GameObject _endPanel = null;
    private SecretEndingScript _secretEndPanel;
    private Interface _interfacePanel;
    private SettingsScript _settingsPanel;
    private CreditsScript _creditsPanel;
    private HistoryScript _historyPanel;
    private bool pressMenu;
    #endregion
    
    /// <summary>
    /// Keeps one canvas alive across scene loads. A later copy destroys itself and returns at once,
    /// so it never replaces the registered instance or its state.
    /// </summary>
    private void Awake() {
        if (GameManager.CanvasGame != null) {
            Destroy (gameObject);
            return;
        }
        GameManager.CanvasGame = this;
        GameManager.GameState = States.MainMenu;
        DontDestroyOnLoad (gameObject);
        
        // The value 50 is the default when no preference has been saved.
        GameManager.Music = PlayerPrefs.GetInt ("Music", 50);
        GameManager.Sound = PlayerPrefs.GetInt ("Sound", 50);
        QualitySettings.SetQualityLevel (0); 
        // Music volume is the SoundScript value scaled by the music percentage. With Sound at 1
        // and Music at 50, the volume is 1 × 0.5 = 0.5.
        GetComponent<AudioSource> ().volume = GetComponent<SoundScript> ().Sound * (GameManager.Music / 100f);
        // This call also fills _blockedPanel, which the load coroutines rely on later.
        GetMainMenu().SetActive(true);
    }
    
    private void OnEnable() {
        Cursor.visible = true;
    }
    
    /// <summary>
    /// A small state machine driven by GameState. GetButtonDown is true only on the frame the
    /// button is pressed, and the branches are exclusive. So one press cannot open and close a
    /// panel in the same frame.
    /// </summary>
    private void Update()
    {
        if (GameManager.GameState == States.Game) {
            if (Input.GetButtonDown("Cancel")) {
                // This only shows the menu and freezes scaled time. GameState is not changed here,
                // so the Menu branch below runs only after GameState has been set to Menu.
                GetMenu().SetActive(true);
                Time.timeScale = 0;
            } else if (Input.GetButtonDown("Map")) {
                // As with the menu, only the panel and the time scale change here. The Map branch
                // runs once GameState is Map.
                GetMap().SetActive(true);
                Time.timeScale = 0;
            }
        } else if (GameManager.GameState == States.Menu) {
            if (Input.GetButtonDown("Cancel")) {
                // Scaled time is restored before play resumes, so anything driven by
                // Time.deltaTime starts moving again.
                Time.timeScale = 1;
                GameManager.GameState = States.Game;
                GetMenu().SetActive(false);
            }
        } else if (GameManager.GameState == States.Map) {
            // The map closes with either the Map button or Cancel, while the pause menu closes
            // only with Cancel.
            if (Input.GetButtonDown("Map") || Input.GetButtonDown("Cancel")) {
                Time.timeScale = 1;
                GameManager.GameState = States.Game;
                GetMap().SetActive(false);
            }
        }
    }
    /// <summary>
    /// Sibling index sets draw order under this canvas: a higher index draws on top. Several panels
    /// ask for index 3 (interface, confirm window, history). Whichever of them was fetched last
    /// takes that slot and pushes the others along, so the order is applied again on every call.
    /// </summary>
    public Interface GetInterface() {
        if (_interfacePanel == null) {
            _interfacePanel = Instantiate(InterfacePanelMob, transform).GetComponent<Interface>();
        }
        _interfacePanel.transform.SetSiblingIndex(3);
        return _interfacePanel;
    }
    /// <summary>
    /// Caches the blocked panel from MainMenuScript only when the menu is first created. A menu
    /// recreated after being destroyed refreshes it as well.
    /// </summary>
    public GameObject GetMainMenu() {
        if (_mainMenuPanel == null) {
            _mainMenuPanel = Instantiate(MainMenuMob, transform);
            _blockedPanel = _mainMenuPanel.GetComponent<MainMenuScript>().GetBlockedPanel();
        }
        _mainMenuPanel.transform.SetSiblingIndex(2);
        return _mainMenuPanel;
    }
    public GameObject GetMap() {
        if (_mapPanel == null) {
            _mapPanel = Instantiate(MapPanelMob, transform);
        }
        _mapPanel.transform.SetSiblingIndex(5);
        return _mapPanel;
    }
    public GameObject GetMenu() {
        if (_menuPanel == null) {
            _menuPanel = Instantiate(MenuPanelMob, transform);
        }
        _menuPanel.transform.SetSiblingIndex(6);
        return _menuPanel;
    }
    public GameObject GetConfirmWindow() {
        if (_confirmWindow == null) {
            _confirmWindow = Instantiate(ConfirmWindowMob, transform);
        }
        _confirmWindow.transform.SetSiblingIndex(3);
        return _confirmWindow;
    }
    /// <summary>
    /// The end panel and the demo thanks panel both ask for index 10. The credits panel uses 11 to
    /// sit above them.
    /// </summary>
    public GameObject GetEndPanel() {
        if (_endPanel == null) {
            _endPanel = Instantiate(EndPanelMob, transform);
        }
        _endPanel.transform.SetSiblingIndex(10);
        return _endPanel;
    }
    public SecretEndingScript GetSecretEndPanel() {
        if (_secretEndPanel == null) {
            _secretEndPanel = Instantiate(SecretEndPanelMob, transform).GetComponent<SecretEndingScript>();
        }
        _secretEndPanel.transform.SetSiblingIndex(9);
        return _secretEndPanel;
    }
    public HistoryScript GetHistory() {
        if (_historyPanel == null) {
            _historyPanel = Instantiate(HistoryPanelMob, transform).GetComponent<HistoryScript>();
        }
        _historyPanel.transform.SetSiblingIndex(3);
        return _historyPanel;
    }
    public SettingsScript GetSettings() {
        if (_settingsPanel == null) {
            _settingsPanel = Instantiate(SettingsPanelMob, transform).GetComponent<SettingsScript>();
        }
        _settingsPanel.transform.SetSiblingIndex(7);
        return _settingsPanel;
    }
    public GameObject GetDemoThanks() {
        if (_demoThanksPanel == null) {
            _demoThanksPanel = Instantiate(DemoThanksPanelMob, transform);
        }
        _demoThanksPanel.transform.SetSiblingIndex(10);
        return _demoThanksPanel;
    }
    public CreditsScript GetCredits() {
        if (_creditsPanel == null) {
            _creditsPanel = Instantiate(CreditsPanelMob, transform).GetComponent<CreditsScript>();
        }
        _creditsPanel.transform.SetSiblingIndex(11);
        return _creditsPanel;
    }
    /// <summary>
    /// Switching the menu on also shows the background and camera, returns GameState to MainMenu
    /// and re-enables this object's AudioListener. Switching it off hides only the background and
    /// camera, and leaves the listener and GameState as they are.
    /// </summary>
    public void SetMainMenuActive(bool active) {
        GetMainMenu().SetActive(active);
        if (active) {
            _bg.SetActive(true);
            _cam.SetActive(true);
            GameManager.GameState = States.MainMenu;
            GetComponent<AudioListener>().enabled = true;
        } else {
            _bg.SetActive(false);
            _cam.SetActive(false);
        }
    }
    /// <summary>
    /// Setting the DemoEnd state means none of the Update branches react to Cancel or Map while the
    /// thanks panel is shown.
    /// </summary>
    public void SetDemo() {
        GameManager.GameState = States.DemoEnd;
        GetDemoThanks().SetActive(true);
    }
    #region System
    /// <summary>
    /// Jumps an animator to the last frame of a state (normalized time 1 on layer 0) without
    /// playing it. A disabled animator is enabled for one frame so the pose is applied, then put
    /// back into playback mode and disabled. The loader uses this to show objects already finished,
    /// such as a destroyed plant.
    /// </summary>
    IEnumerator SetAnim(Animator animator, string stateName)
    {
        bool wasEnabled = animator.enabled;
        animator.enabled = true;
        animator.StopPlayback ();
        animator.Play (stateName, 0, 1f);
        // Waiting to the end of the frame gives the animator one update to write the final pose
        // before it may be disabled again.
        yield return new WaitForEndOfFrame ();
        if (!wasEnabled) {
            animator.StartPlayback ();
            animator.enabled = false;
        }
    }
    #endregion
    #region Game
    /// <summary>
    /// Clears the interface and resets the save data before the coroutine waits for the game scene.
    /// Only the listener and blocked panel are handled once the scene is loaded.
    /// </summary>
    public void NewGameAfterHistory() {
        GetInterface().DisableAll();
        SaveLoadScript.NewGame ();
        StartCoroutine(NewGameCoroutine());
    }
    IEnumerator NewGameCoroutine() {
        // Polls every frame until the scene at build index 1 reports it is loaded. No timeout is
        // applied.
        while (!SceneManager.GetSceneByBuildIndex (1).isLoaded) {
            yield return null;
        }
        GetComponent<AudioListener> ().enabled = false;
        _blockedPanel.SetActive (false);
    }
    /// <summary>
    /// Public entry point that starts the restore coroutine.
    /// </summary>
    public void LoadSceneCoroutine() {
        StartCoroutine (LoadScene());
    }
    /// <summary>
    /// Restores world and inventory state from SaveLoadScript.Nodes. Each Nodes array is read by
    /// index into the GameController array of the same name, so each scene array must have at least
    /// as many entries as its saved array. The loops run in a fixed order, and later ones rely on
    /// item counts built up by earlier ones.
    /// </summary>
    IEnumerator LoadScene() {
        while (!SceneManager.GetSceneByBuildIndex (1).isLoaded) {
            yield return null;
        }
        // These are local references to the scene's arrays, taken once after the scene has loaded
        // so that GameController is filled in.
        SearchObjectScript[] SaveDeadPlants = GameManager.GameController.DeadPlants;
        SearchObjectScript[] SaveAltarWithRunes = GameManager.GameController.AltarWithRunes;
        SearchObjectScript[] SaveApples = GameManager.GameController.Apples;
        SearchObjectScript[] SaveMushrooms = GameManager.GameController.Mushrooms;
        SearchObjectScript[] SaveBerries = GameManager.GameController.Berries;
        SearchObjectScript[] SaveWoods = GameManager.GameController.Woods;
        SearchObjectScript[] SaveBigRocks = GameManager.GameController.BigRocks;
        SearchObjectScript[] SaveFlowers = GameManager.GameController.Flowers;
        SearchObjectScript[] SaveHoleNuts = GameManager.GameController.HoleNuts;
        SearchObjectScript[] SaveHoleWorms = GameManager.GameController.HoleWorms;
        SearchObjectScript[] SaveMagicMushrooms = GameManager.GameController.MagicMushrooms;
        SearchObjectScript[] SaveRabbits = GameManager.GameController.Rabbits;
        SearchObjectScript[] SaveFireplace = GameManager.GameController.Fireplace;
        SearchObjectScript SavePuzzleAltar = GameManager.GameController.PuzzleAltar;
        PuzzleGatesScript SavePuzzlePillarGates = GameManager.GameController.PuzzlePillarGates;
        PuzzleGatesFlowersScript SavePuzzleFlowerGates = GameManager.GameController.PuzzleFlowerGates;
        AltarScript[] SavePuzzleElements = GameManager.GameController.PuzzleElements;
        FireScript[] SaveCampfire = GameManager.GameController.Campfire;
        FireScript[] SaveCaveTorch = GameManager.GameController.CaveTorch;
        FireScript[] SaveTrash = GameManager.GameController.Trash;
        StateScript[] SavePits = GameManager.GameController.Pits;
        PillarScript[] SavePuzzlePillars = GameManager.GameController.PuzzlePillars;
        PuzzleFlowerScript[] SavePuzzleFlowers = GameManager.GameController.PuzzleFlowers;
        AnimalQuestScript[] SaveAnimals = GameManager.GameController.Animals;
        // Only X and Z are saved, so the druid is always placed at height 0.
        GameManager.GameController.Druid.transform.position = new Vector3(SaveLoadScript.Nodes.DruidPosX, 0.0f, SaveLoadScript.Nodes.DruidPosZ);
        // Each learned skill is marked on the interface. Skill index 1 also sets HasSkill and
        // shows the wheel.
        for (int i = 0; i < SaveLoadScript.Nodes.Skills.Length; i++) {
            if (SaveLoadScript.Nodes.Skills[i]) {
                GetInterface().SetSkill(i, false);
            }
        }
        if (SaveLoadScript.Nodes.Skills[1]) {
            GameManager.HasSkill = true;
            GetInterface().SetWhell(true);
        }
        // Waiting one frame gives the newly loaded scene objects a frame to run before the saved
        // state is written over them.
        yield return new WaitForEndOfFrame();
        // A searched dead plant is snapped to its Destroy pose and loses every capsule collider,
        // so it can neither be touched nor searched again.
        for (int i = 0; i < SaveLoadScript.Nodes.DeadPlants.Length; i++) {
            if (SaveLoadScript.Nodes.DeadPlants[i]) {
                SaveDeadPlants[i].GetComponent<SearchObjectScript>().Searched = true;
                StartCoroutine (SetAnim (SaveDeadPlants[i].GetComponent<Animator> (), "Destroy"));
                foreach (var a in SaveDeadPlants[i].GetComponents<CapsuleCollider>()) {
                    a.enabled = false;
                }
            }
        }
        for (int i = 0; i < SaveLoadScript.Nodes.BigRocks.Length; i++) {
            if (SaveLoadScript.Nodes.BigRocks[i]) {
                SaveBigRocks[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveBigRocks[i].gameObject.SetActive(false);
            }
        }
        // Only the first trigger capsule is switched off. Solid colliders stay, so the altar still
        // blocks movement but no longer responds as a trigger.
        for (int i = 0; i < SaveLoadScript.Nodes.AltarWithRunes.Length; i++) {
            if (SaveLoadScript.Nodes.AltarWithRunes[i]) {
                SaveAltarWithRunes[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveAltarWithRunes[i].transform.Find("Sign").gameObject.SetActive(false);
                foreach (var x in SaveAltarWithRunes[i].GetComponents<CapsuleCollider>()) {
                    if (x.isTrigger) {
                        x.enabled = false;
                        break;
                    }
                }
            }
        }
        // Counts add to whatever QuestItemApple already holds. Three saved apples raise it by 3,
        // and the slot 1 display shows each step.
        for (int i = 0; i < SaveLoadScript.Nodes.Apples.Length; i++) {
            if (SaveLoadScript.Nodes.Apples[i]) {
                SaveApples[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveApples[i].gameObject.SetActive(false);
                GameManager.QuestItemApple++;
                GetInterface().SetItem(1, GameManager.QuestItemApple, false);
            }
        }
        for (int i = 0; i < SaveLoadScript.Nodes.Berries.Length; i++) {
            if (SaveLoadScript.Nodes.Berries[i]) {
                // GetComponentsInChildren includes the root, so the loop also hides the root's own
                // sprite. The next step turns that one back on, leaving only the root sprite
                // visible.
                SaveBerries[i].GetComponent<CapsuleCollider>().enabled = false;
                foreach (var x in SaveBerries[i].GetComponentsInChildren<SpriteRenderer>()) {
                    x.enabled = false;
                }
                SaveBerries[i].GetComponent<SpriteRenderer>().enabled = true;
                SaveBerries[i].GetComponent<SearchObjectScript>().Searched = true;
                // The tag is cleared as well as the collider, so lookups by the old tag no longer
                // find this object.
                SaveBerries[i].tag = "Untagged";
                GameManager.QuestItemBerry++;
                GetInterface().SetItem(2, GameManager.QuestItemBerry, false);
            }
        }
        for (int i = 0; i < SaveLoadScript.Nodes.Mushrooms.Length; i++) {
            if (SaveLoadScript.Nodes.Mushrooms[i]) {
                SaveMushrooms[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveMushrooms[i].gameObject.SetActive(false);
                GameManager.QuestItemMushroom++;
                GetInterface().SetItem(3, GameManager.QuestItemMushroom, false);
            }
        }
        for (int i = 0; i < SaveLoadScript.Nodes.Woods.Length; i++) {
            if (SaveLoadScript.Nodes.Woods[i]) {
                SaveWoods[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveWoods[i].gameObject.SetActive(false);
                GameManager.QuestItemWood++;
                GetInterface().SetItem(7, GameManager.QuestItemWood, false);
            }
        }
        // This loop must run after the Woods loop because it subtracts from the wood count. Five
        // woods and one lit fireplace leave 2. Two fireplaces leave -1, which drops below 1 and
        // hides slot 7.
        for (int i = 0; i < SaveLoadScript.Nodes.Fireplace.Length; i++) {
            if (SaveLoadScript.Nodes.Fireplace[i]) {
                SaveFireplace[i].GetComponent<SearchObjectScript>().Searched = true;
                GameManager.QuestItemWood -= 3;
                GetInterface().SetItem(7, GameManager.QuestItemWood, false);
                // The Fire object is a sibling found through the parent, so lighting it does not
                // depend on the deactivated fireplace object.
                SaveFireplace[i].transform.parent.Find("Fire").gameObject.SetActive(true);
                SaveFireplace[i].gameObject.SetActive(false);
                if (GameManager.QuestItemWood < 1) {
                    GetInterface().DisableItem(7);
                }
            }
        }
        // Saved values are applied only to campfires whose own object is active; inactive ones
        // keep their scene state. A single flag drives the fire state, the animator, the audio
        // loop and the first solid capsule together.
        for (int i = 0; i < SaveLoadScript.Nodes.Campfire.Length; i++) {
            if (SaveCampfire[i].gameObject.activeSelf) {
                SaveCampfire[i].GetComponent<FireScript>().Fire = SaveLoadScript.Nodes.Campfire[i];
                SaveCampfire[i].GetComponent<Animator>().SetBool("Fire", SaveLoadScript.Nodes.Campfire[i]);
                SaveCampfire[i].GetComponent<AudioSource>().loop = SaveLoadScript.Nodes.Campfire[i];
				foreach (var a in SaveCampfire[i].GetComponents<CapsuleCollider> ()) {
					if (!a.isTrigger) {
						a.enabled = SaveLoadScript.Nodes.Campfire [i];
						break;
					}
				}
                if (!SaveLoadScript.Nodes.Campfire[i]) { 
                    SaveCampfire[i].GetComponent<AudioSource>().Stop();
                }
                else {
                    SaveCampfire[i].GetComponent<AudioSource>().Play();
                }
                // A campfire can be linked through GoScript to a cave. For a hot cave, the
                // SearchHot result is stored in QuestCaveHot and SearchCold is also called, and
                // the reverse for a cold cave. A linked object must carry CaveScript.
                if (SaveCampfire[i].GetComponent<GoScript>().go != null) {
                    if (SaveCampfire[i].GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.HotQuest) {
                        GameManager.QuestCaveHot = SaveCampfire[i].GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
                        SaveCampfire[i].GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
                    }
                    else if (SaveCampfire[i].GetComponent<GoScript>().go.GetComponent<CaveScript>().CaveQuest == CaveQuests.ColdQuest) {
                        GameManager.QuestCaveCold = SaveCampfire[i].GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchCold();
                        SaveCampfire[i].GetComponent<GoScript>().go.GetComponent<CaveScript>().SearchHot();
                    }
                }
            }
        }
        // Only lit torches are restored; unlit ones keep their scene defaults. A lit torch also
        // turns off every box collider on its linked object.
        for (int i = 0; i < SaveLoadScript.Nodes.CaveTorch.Length; i++) {
            if (SaveLoadScript.Nodes.CaveTorch[i]) {
                SaveCaveTorch[i].GetComponent<FireScript>().Fire = true;
                SaveCaveTorch[i].GetComponent<Animator>().SetBool("Fire", true);
                SaveCaveTorch[i].GetComponent<AudioSource>().loop = true;
                SaveCaveTorch[i].GetComponent<AudioSource>().Play();
                if (SaveCaveTorch[i].GetComponent<GoScript>().go != null) {
                    foreach (var x in SaveCaveTorch[i].GetComponent<GoScript>().go.GetComponents<BoxCollider>()) {
                        x.enabled = false;
                    }
                    foreach (var x in SaveCaveTorch[i].GetComponent<GoScript>().go.transform.Find("Caps").GetComponentsInChildren<SpriteRenderer>()) {
                        // 221/255 is about 0.867, a light grey, but alpha 0 makes every Caps
                        // sprite fully transparent.
                        x.color = new Color(221f / 255f, 221f / 255f, 221f / 255f, 0);
                    }
                }
            }
        }
        // Every animator in the flower, the root included, is snapped to Green_idle. Each restored
        // flower adds one to QuestFlowersLive.
        for (int i = 0; i < SaveLoadScript.Nodes.Flowers.Length; i++) {
            if (SaveLoadScript.Nodes.Flowers[i]) {
                SaveFlowers[i].GetComponent<SearchObjectScript>().Searched = true;
                foreach (var x in SaveFlowers[i].GetComponentsInChildren<Animator>()) {
                    StartCoroutine (SetAnim (x, "Green_idle"));
                }
                SaveFlowers[i].GetComponent<CapsuleCollider>().enabled = false;
                GameManager.QuestFlowersLive++;
            }
        }
        // Nut and worm holes stay active and only become searched, unlike apples or mushrooms,
        // which are deactivated.
        for (int i = 0; i < SaveLoadScript.Nodes.HoleNuts.Length; i++) {
            if (SaveLoadScript.Nodes.HoleNuts[i]) {
                SaveHoleNuts[i].GetComponent<SearchObjectScript>().Searched = true;
                GameManager.QuestItemNuts++;
                GetInterface().SetItem(4, GameManager.QuestItemNuts, false);
            }
        }
        for (int i = 0; i < SaveLoadScript.Nodes.HoleWorms.Length; i++) {
            if (SaveLoadScript.Nodes.HoleWorms[i]) {
                SaveHoleWorms[i].GetComponent<SearchObjectScript>().Searched = true;
                GameManager.QuestItemWorms++;
                GetInterface().SetItem(6, GameManager.QuestItemWorms, false);
            }
        }
        // Magic mushrooms add to MagicMushroomCount without updating any interface slot.
        for (int i = 0; i < SaveLoadScript.Nodes.MagicMushrooms.Length; i++) {
            if (SaveLoadScript.Nodes.MagicMushrooms[i]) {
                SaveMagicMushrooms[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveMagicMushrooms[i].gameObject.SetActive(false);
                GameManager.MagicMushroomCount++;
            }
        }
        // Pits store a number rather than a flag: 1 restores water and 2 restores ice. Any other
        // value leaves the pit as the scene set it.
        for (int i = 0; i < SaveLoadScript.Nodes.Pits.Length; i++) {
            if (SaveLoadScript.Nodes.Pits[i] == 1) {
                SavePits[i].GetComponent<StateScript>().Num = 1;
                StartCoroutine (SetAnim (SavePits[i].GetComponent<Animator> (), "Wateridle"));
                SavePits[i].GetComponent<Animator>().SetBool("Water", true);
                if (SavePits[i].GetComponent<GoScript>().go != null) {
                    SavePits[i].GetComponent<GoScript>().go.GetComponent<AudioSource>().Stop();
                    // Filling a pit also snaps the linked object to Destroy, stops its sound and
                    // turns off its collider.
                    StartCoroutine (SetAnim (SavePits[i].GetComponent<GoScript>().go.GetComponent<Animator> (), "Destroy"));
                    SavePits[i].GetComponent<GoScript>().go.GetComponent<CapsuleCollider>().enabled = false;
                }
            }
            else if (SaveLoadScript.Nodes.Pits[i] == 2) {
                SavePits[i].GetComponent<StateScript>().Num = 2;
                // Ice raises the animator speed to 10 and turns off every capsule collider on the
                // pit, while the water case leaves the pit's colliders on.
                SavePits[i].GetComponent<Animator>().speed = 10;
                StartCoroutine (SetAnim (SavePits[i].GetComponent<Animator> (), "Iceidle"));
                SavePits[i].GetComponent<Animator>().SetBool("Water", true);
                foreach (var x in SavePits[i].GetComponents<CapsuleCollider>()) {
                    x.enabled = false;
                }
                if (SavePits[i].GetComponent<GoScript>().go != null) {
                    SavePits[i].GetComponent<GoScript>().go.GetComponent<AudioSource>().Stop();
                    StartCoroutine (SetAnim (SavePits[i].GetComponent<GoScript>().go.GetComponent<Animator> (), "Destroy"));
                    SavePits[i].GetComponent<GoScript>().go.GetComponent<CapsuleCollider>().enabled = false;
                }
            }
        }
        for (int i = 0; i < SaveLoadScript.Nodes.Rabbits.Length; i++) {
            if (SaveLoadScript.Nodes.Rabbits[i]) {
                SaveRabbits[i].GetComponent<SearchObjectScript>().Searched = true;
                SaveRabbits[i].gameObject.SetActive(false);
            }
        }
        // The logic here is reversed: a false flag means the trash fire is out. It is stopped and
        // each child animator still showing Fire is returned to Idle. A true flag leaves the
        // scene's burning state in place.
        for (int i = 0; i < SaveLoadScript.Nodes.Trash.Length; i++) {
            if (!SaveLoadScript.Nodes.Trash[i]) {
                SaveTrash[i].GetComponent<FireScript>().Fire = false;
                SaveTrash[i].GetComponent<AudioSource>().loop = false;
                SaveTrash[i].GetComponent<AudioSource>().Stop();
                foreach (var a in SaveTrash[i].GetComponentsInChildren<Animator>()) {
                    if (a.GetBool("Fire")) {
                        a.SetBool("Fire", false);
                        a.Play("Idle");
                    }
                }
            }
        }
        // The altar's index selects its sign colour: 0 red, 1 green, 2 blue, 3 cyan. Any index
        // from 4 upward keeps its existing colour.
        for (int i = 0; i < SaveLoadScript.Nodes.PuzzleElements.Length; i++) {
            if (SaveLoadScript.Nodes.PuzzleElements[i]) {
                SavePuzzleElements[i].GetComponent<AudioSource>().Play ();
                SavePuzzleElements[i].GetComponent<AltarScript>().Active = true;
                SavePuzzleElements[i].GetComponent<ParticleSystem>().Play();
                if (i == 0) {
                    SavePuzzleElements[i].transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.red;
                }
                else if (i == 1) {
                    SavePuzzleElements[i].transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.green;
                }
                else if (i == 2) {
                    SavePuzzleElements[i].transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.blue;
                }
                else if (i == 3) {
                    SavePuzzleElements[i].transform.Find("Sign").GetComponent<SpriteRenderer>().color = Color.cyan;
                }
                foreach (var a in SavePuzzleElements[i].GetComponents<CapsuleCollider>()) {
                    if (a.isTrigger) {
                        a.enabled = false;
                        break;
                    }
                }
            }
        }
        // Unlike the other altars, the puzzle altar shows its Sign and enables its first trigger
        // capsule when restored. Controller.PuzzleElements records it as solved.
        if (SaveLoadScript.Nodes.PuzzleAltar) {
            Controller.PuzzleElements = true;
            SavePuzzleAltar.GetComponent<SearchObjectScript>().Searched = true;
            SavePuzzleAltar.transform.Find("Sign").gameObject.SetActive(true);
            foreach (var a in SavePuzzleAltar.GetComponents<CapsuleCollider>()) {
                if (a.isTrigger) {
                    a.enabled = true;
                    break;
                }
            }
        }
        // Positions 1 to 4 map to local X of -20.05, -6.7, 6.7 and 20.05, with the same Y and Z.
        // Any other saved value keeps the pillar where the scene put it.
        for (int i = 0; i < SaveLoadScript.Nodes.PuzzlePillars.Length; i++) {
            if (SaveLoadScript.Nodes.PuzzlePillars[i] == 1) {
                SavePuzzlePillars[i].Position = 1;
                SavePuzzlePillars[i].transform.localPosition = new Vector3(-20.05f, 0.15f, 0.5f);
            }
            else if (SaveLoadScript.Nodes.PuzzlePillars[i] == 2) {
                SavePuzzlePillars[i].Position = 2;
                SavePuzzlePillars[i].transform.localPosition = new Vector3(-6.7f, 0.15f, 0.5f);
            }
            else if (SaveLoadScript.Nodes.PuzzlePillars[i] == 3) {
                SavePuzzlePillars[i].Position = 3;
                SavePuzzlePillars[i].transform.localPosition = new Vector3(6.7f, 0.15f, 0.5f);
            }
            else if (SaveLoadScript.Nodes.PuzzlePillars[i] == 4) {
                SavePuzzlePillars[i].Position = 4;
                SavePuzzlePillars[i].transform.localPosition = new Vector3(20.05f, 0.15f, 0.5f);
            }
        }
        if (SaveLoadScript.Nodes.PuzzlePillarGates) {
            Controller.PuzzlePillar = true;
            SavePuzzlePillarGates.Open = true;
            SavePuzzlePillarGates.transform.Find("Gates").GetComponent<Animator>().Play("Open");
        }
        // Every flower is assigned, with no condition. The saved number indexes FlowerColor, so it
        // must be a valid index for that flower. OldPosition is set to match so the flower does
        // not count as moved.
        for (int i = 0; i < SaveLoadScript.Nodes.PuzzleFlowers.Length; i++) {
            SavePuzzleFlowers[i].Position = SaveLoadScript.Nodes.PuzzleFlowers[i];
            SavePuzzleFlowers[i].Blossom.GetComponent<SpriteRenderer>().color = SavePuzzleFlowers[i].FlowerColor[SavePuzzleFlowers[i].Position];
            // The main module is a struct that passes changes through to its particle system, so
            // setting startColor on this local copy changes the system itself.
            ParticleSystem.MainModule main = SavePuzzleFlowers[i].Blossom.GetComponent<ParticleSystem>().main;
            main.startColor = SavePuzzleFlowers[i].FlowerColor[SavePuzzleFlowers[i].Position];
            SavePuzzleFlowers[i].OldPosition = SavePuzzleFlowers[i].Position;
        }
        if (SaveLoadScript.Nodes.PuzzleFlowerGates) {
            Controller.PuzzleRainbow = true;
            SavePuzzleFlowerGates.Open = true;
            SavePuzzleFlowerGates.transform.Find("Gates").GetComponent<Animator>().Play("Open_rainbow");
        }
        // A saved animal value above 2 counts as completed. Only indices 0 to 9 add to
        // QuestCompleteCount. Indices 1 and 13 have no other effect, while 10, 11, 12 and 14 are
        // only deactivated.
        for (int i = 0; i < SaveLoadScript.Nodes.Animals.Length; i++) {
            if (SaveLoadScript.Nodes.Animals[i] > 2) {
                if (i < 10) {
                    Controller.QuestCompleteCount++;
                }
                switch (i) {
                case 0:
                    // Completing quest 0 grants the fish. Quest 4 below takes it back, and the
                    // ascending loop makes sure 0 is handled first.
                    GameManager.QuestItemFish = true;
                    GetInterface().SetItem(5, 1, false);
                    break;
                case 2:
                    GameManager.QuestItemHoney = true;
                    GetInterface().SetItem(0, 1, false);
                    break;
                case 3:
                    // Honey is used up only if quest 2 granted it earlier in this same loop.
                    if (GameManager.QuestItemHoney) {
                        SaveAnimals[i].GetComponent<Animator>().SetBool("Honey", true);
                        GameManager.QuestItemHoney = false;
                        GetInterface().DisableItem(0);
                    }
                    break;
                case 4:
                    if (GameManager.QuestItemFish) {
                        GameManager.QuestItemFish = false;
                        GetInterface().DisableItem(5);
                        // Handing over the fish is rewarded with one more magic mushroom, added to
                        // those restored above.
                        GameManager.MagicMushroomCount++;
                    }
                    break;
                case 5:
                    // The nut count comes from the HoleNuts loop. Any count of 3 or more is reset
                    // to 0, not reduced by 3, so four nuts become 0. Quests 6 to 9 treat apples,
                    // worms, mushrooms and berries the same way.
                    if (GameManager.QuestItemNuts >= 3) {
                        GameManager.QuestItemNuts = 0;
                        GetInterface().DisableItem(4);
                    }
                    break;
                case 6:
                    if (GameManager.QuestItemApple >= 3 ) {
                        SaveAnimals[i].GetComponent<Animator>().SetBool("QuestApple", true);
                        GameManager.QuestItemApple = 0;
                        GetInterface().DisableItem(1);
                    }
                    break;
                case 7:
                    if (GameManager.QuestItemWorms >= 3 ) {
                        GameManager.QuestItemWorms = 0;
                        GetInterface().DisableItem(6);
                    }
                    break;
                case 8:
                    if (GameManager.QuestItemMushroom >= 3 ) {
                        SaveAnimals[i].GetComponent<Animator>().SetBool("QuestMushroom", true);
                        GameManager.QuestItemMushroom = 0;
                        GetInterface().DisableItem(3);
                    }
                    break;
                case 9:
                    if (GameManager.QuestItemBerry >= 3 ) {
                        SaveAnimals[i].GetComponent<Animator>().SetBool("QuestBerry", true);
                        GameManager.QuestItemBerry = 0;
                        GetInterface().DisableItem(2);
                    }
                    break;
                case 10:
                    SaveAnimals[i].gameObject.SetActive(false);
                    break;
                case 11:
                    SaveAnimals[i].gameObject.SetActive(false);
                    break;
                case 12:
                    SaveAnimals[i].gameObject.SetActive(false);
                    break;
                case 14:
                    SaveAnimals[i].gameObject.SetActive(false);
                    break;
                }
            }
        }
        // The listener is switched off before the gameplay view appears.
        GetComponent<AudioListener>().enabled = false;
        // WaitForSeconds counts scaled time, so this pause lasts 0.2 seconds only while
        // Time.timeScale is above 0.
        yield return new WaitForSeconds (0.2f);
        GetInterface().gameObject.SetActive(true);
        // Awake keeps GameManager.CanvasGame equal to the surviving instance, so this calls the
        // same interface as the line above.
        GameManager.CanvasGame.GetInterface().StartTraining();
        // Hiding the blocked panel, camera and background last keeps the menu view in front until
        // the restored interface is active.
        _blockedPanel.SetActive (false);
        _cam.SetActive(false);
        _bg.SetActive(false);
    }
    #endregion
}

/*
 * Plays the game's scenes through the Play helper, one test per job a player can do, and checks
 * the resulting objects, save nodes, PlayerPrefs and log. Play() starts at the main menu with
 * nothing to continue. Play(edit) starts from save nodes shaped by edit, optionally in a given
 * language, and NewGame or Continue then moves into the game. Do runs text commands (click, press,
 * hold, wait, goto, slide), and Use acts on a named object and returns the Play so uses chain. The
 * helpers Active, Get, Text, Count and Place come in through using static and look up objects of
 * the running scene by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test a job the game offers, played through the example's scenes and commands.</summary>
public class JobTests
{
    /// <summary>
    /// A bare Play leaves Continue disabled, while Play with a save editor (even an empty one) and
    /// ru_RU enables it and shows the Russian settings labels.
    /// </summary>
    [Fact]
    public void MainMenuAtStart()
    {
        using (var p = new Play())
        {
            Assert.Equal(States.MainMenu, GameManager.GameState);
            Assert.True(Active("MainMenu"));
            Assert.False(Get<Button>("Continue").interactable);
        }
        using (var p = new Play(s => { }, "ru_RU"))
        {
            Assert.True(Get<Button>("Continue").interactable);
            p.Do("click MainMenu Settings");
            Assert.Equal("Выкл", Text("Shadows"));
        }
    }

    [Fact]
    public void NewGame()
    {
        using var p = new Play();
        // The history runs on its own clock: one second in, the text is still fading (alpha
        // between 0.5 and 0.8), Skip appears only during the second second, the history is gone by
        // 9.6 seconds and the first training hint is up by 12.6.
        p.Do("click MainMenu NewGame false", "wait 1");
        Assert.InRange(Get<Text>("HistoryText").color.a, 0.5f, 0.8f);
        Assert.False(Active("Skip"));
        p.Do("wait 1");
        Assert.True(Active("Skip"));
        Assert.True(Active("Druid"));
        p.Do("wait 7.6");
        Assert.False(Active("History"));
        Assert.True(Active("Interface"));
        p.Do("wait 3");
        Assert.Equal("Move with the joystick.", Text("TrainingText"));
        Assert.True(Active("TrainingWindow"));
    }

    [Fact]
    public void Walk()
    {
        using var p = new Play().NewGame();
        // One second of holding down puts the druid at z between -23 and -21, and half a second of
        // holding right puts it at x between 7 and 8.5; facing right leaves localScale.x at -1.
        p.Do("hold Vertical -1", "wait 1", "hold Vertical 0");
        Assert.InRange(Place("Druid").z, -23f, -21f);
        p.Do("hold Horizontal 1", "wait 0.5", "hold Horizontal 0");
        Assert.InRange(Place("Druid").x, 7f, 8.5f);
        Assert.Equal(-1, Game.Find("Druid").transform.localScale.x);
    }

    [Fact]
    public void MeetThings()
    {
        using var p = new Play().NewGame();
        // Standing at each object names it and picks the use button sprite by kind: Use1 at the
        // apple, Use2 at the deer, Use3 at the big rock. Stepping 0.3 seconds away clears the name
        // to null and falls back to Use0.
        p.Do("goto Apples0");
        Assert.Equal("Apple", Text("ObjectName"));
        Assert.Equal("Use1", Get<Image>("UseButton").sprite.name);
        p.Do("goto Animals6");
        Assert.Equal("Deer", Text("ObjectName"));
        Assert.Equal("Use2", Get<Image>("UseButton").sprite.name);
        p.Do("goto BigRocks0");
        Assert.Equal("Big rock", Text("ObjectName"));
        Assert.Equal("Use3", Get<Image>("UseButton").sprite.name);
        p.Do("hold Vertical 1", "wait 0.3", "hold Vertical 0");
        Assert.Null(Text("ObjectName"));
        Assert.Equal("Use0", Get<Image>("UseButton").sprite.name);
    }

    [Fact]
    public void PickUp()
    {
        using var p = new Play().NewGame();
        // Counts are the text of each item slot, so the two apples make Item1 read "2". One magic
        // mushroom sets MushroomsNum to 1/21 and opens the mushrooms window.
        p.Use("Berries0").Use("Apples0").Use("Apples1").Use("Mushrooms0").Use("Woods0").Use("MagicMushrooms0", 0.5);
        Assert.Equal("1", Count("Item2"));
        Assert.Equal("2", Count("Item1"));
        Assert.Equal("1", Count("Item3"));
        Assert.Equal("1", Count("Item7"));
        Assert.Equal("1/21", Text("MushroomsNum"));
        Assert.True(Active("MushroomsWindow"));
        Assert.False(Active("Apples0"));
        Assert.False(Active("MagicMushrooms0"));
        // A picked bush stays visible but hides its Berries child and drops its tag, while the
        // apples and the magic mushroom are deactivated.
        Transform bush = Game.Find("Berries0").transform;
        Assert.True(bush.GetComponent<SpriteRenderer>().enabled);
        Assert.False(bush.Find("Berries").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Untagged", bush.tag);
    }

    [Fact]
    public void LightAFireplace()
    {
        using var p = new Play().NewGame();
        // Two woods are not enough: the fire stays off and both remain in Item7. The third lights
        // it, uses up all the wood so the Item7 slot goes inactive, and deactivates Fireplace0.
        p.Use("Woods0").Use("Woods1").Use("Fireplace0");
        GameObject fire = Game.Find("FireplaceSpot0").transform.Find("Fire").gameObject;
        Assert.False(fire.activeSelf);
        Assert.Equal("2", Count("Item7"));
        p.Use("Woods2").Use("Fireplace0");
        Assert.True(fire.activeSelf);
        Assert.False(Active("Item7"));
        Assert.False(Active("Fireplace0"));
    }

    [Fact]
    public void RunesFromAltars()
    {
        using var p = new Play().NewGame();
        // Eleven seconds into a new game the rune hint shows. The first altar grants skill 1 in
        // both the interface and the save nodes, hides that altar's Sign and moves the hint on;
        // AltarWithRunes3 grants skill 7.
        p.Do("wait 11");
        Assert.Equal("Take the rune from the altar.", Text("TrainingText"));
        p.Use("AltarWithRunes0");
        Assert.True(Active("Skill1"));
        Assert.True(Active("Wheel"));
        Assert.True(SaveLoadScript.Nodes.Skills[1]);
        Assert.False(Game.Find("AltarWithRunes0").transform.Find("Sign").gameObject.activeSelf);
        Assert.Equal("Open the spell panel.", Text("TrainingText"));
        p.Use("AltarWithRunes3");
        Assert.True(Active("Skill7"));
        Assert.True(SaveLoadScript.Nodes.Skills[7]);
    }

    [Fact]
    public void ChooseTheSkill()
    {
        // Only skills 1, 2 and 5 are owned. So Alpha3 leaves skill 2 active, RB steps forward to
        // the next owned skill, 5, and LB steps back to 2. After each one-second slide the skills
        // panel sits at y -375 when open and -634 when closed.
        using var p = new Play(s => s.Skills[1] = s.Skills[2] = s.Skills[5] = true).Continue();
        p.Do("press Alpha2");
        Assert.Equal(2, GameManager.ActiveSkill);
        p.Do("press Alpha3");
        Assert.Equal(2, GameManager.ActiveSkill);
        p.Do("hold RB 1", "hold RB 0");
        Assert.Equal(5, GameManager.ActiveSkill);
        p.Do("hold LB 1", "hold LB 0");
        Assert.Equal(2, GameManager.ActiveSkill);
        p.Do("click Interface SkillPress 5", "wait 1");
        Assert.Equal(Place("Skill5").x, Place("Wheel").x);
        p.Do("click Interface ButtonSpell", "wait 1");
        Assert.Equal(-375, Place("SkillsPanel").y);
        p.Do("click Interface ButtonSpell", "wait 1");
        Assert.Equal(-634, Place("SkillsPanel").y);
        Assert.Equal("Skill5", Get<Image>("ActiveSkill").sprite.name);
    }

    [Fact]
    public void CastOnTheWorld()
    {
        using var p = new Play(s => s.Skills[1] = s.Skills[2] = s.Skills[3] = s.Skills[4] = true).Continue();
        // Skills 1 to 4 are owned, and before any key press these uses search DeadPlants0, raise
        // QuestFlowersLive to 1, turn PuzzleFlowers0 to position 1 and activate element altar 1.
        p.Use("DeadPlants0").Use("Flowers0").Use("PuzzleFlowers0").Use("PuzzleElements1");
        Assert.True(Get<SearchObjectScript>("DeadPlants0").Searched);
        Assert.Equal(1, GameManager.QuestFlowersLive);
        Assert.Equal(1, Get<PuzzleFlowerScript>("PuzzleFlowers0").Position);
        Assert.True(Get<AltarScript>("PuzzleElements1").Active);
        p.Do("press Alpha2");
        // With skill 2 the fires and the torch go out and Pits1 moves to state 1. Skill 3 relights
        // the same fire and torch, and skill 4 takes Pits1 to state 2.
        p.Use("Pits1").Use("Campfire3").Use("Trash0").Use("Torch").Use("PuzzleElements2");
        Assert.Equal(1, Get<StateScript>("Pits1").Num);
        Assert.False(Get<FireScript>("Campfire3").Fire);
        Assert.False(Get<FireScript>("Trash0").Fire);
        Assert.False(Get<Animator>("Torch").GetBool("Fire"));
        Assert.True(Get<AltarScript>("PuzzleElements2").Active);
        p.Do("press Alpha3");
        p.Use("Campfire3").Use("Torch");
        Assert.True(Get<FireScript>("Campfire3").Fire);
        Assert.True(Get<Animator>("Torch").GetBool("Fire"));
        p.Do("press Alpha4");
        p.Use("Pits1");
        Assert.Equal(2, Get<StateScript>("Pits1").Num);
    }

    [Fact]
    public void AnimalShapes()
    {
        // All ten skills are owned, and each Alpha key selects one before the Use that follows it.
        using var p = new Play(s => { for (int i = 0; i < 10; i++) s.Skills[i] = true; }).Continue();
        p.Do("press Alpha5");
        p.Use("BigRocks0", 6);
        Assert.True(Get<SearchObjectScript>("BigRocks0").Searched);
        p.Do("press Alpha2");
        p.Use("Trash0");
        p.Do("press Alpha6");
        // After Alpha2 at Trash0, skill 6 leaves the druid more than a unit past the trash on x.
        p.Use("Trash0", 3.5);
        Assert.True(Place("Druid").x > Place("Trash0").x + 1);
        p.Do("press Alpha7");
        p.Use("Rabbits0", 9);
        Assert.True(Get<SearchObjectScript>("Rabbits0").Searched);
        Assert.False(Game.Find("Rabbits0").transform.Find("Rabbit1").gameObject.activeSelf);
        p.Do("press Alpha8");
        p.Use("Hole0", 3);
        Assert.Equal(Place("Hole1").x, Place("Druid").x);
        p.Use("HoleNuts0", 3).Use("HoleNuts0", 3);
        Assert.Equal("1", Count("Item4"));
        p.Do("press Alpha9");
        // Worked numbers: the druid ends 7 to 7.2 units past Abyss0 on x, and after Mountain0 more
        // than 5 units past it and back at y 0. Two uses of HoleNuts0 give exactly one Item4.
        p.Use("Abyss0", 13);
        Assert.InRange(Place("Druid").x - Place("Abyss0").x, 7f, 7.2f);
        p.Do("press Alpha0");
        p.Use("Mountain0", 5);
        Assert.True(Place("Druid").x > Place("Mountain0").x + 5);
        Assert.Equal(0, Place("Druid").y);
    }

    [Fact]
    public void AnimalQuests()
    {
        using var p = new Play().NewGame();
        // The deer's quest state lives in PlayerPrefs under its object name: 1 after the first
        // talk and 3 once three apples are handed over. Handing them over empties the apple slot,
        // so Item1 goes inactive.
        p.Use("Animals6", 0.5);
        Assert.Equal("I would like some apples, but I cannot reach them.", Text("DialogText"));
        p.Do("wait 8");
        Assert.False(Active("DialogWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("Animals6"));
        p.Use("Animals6", 0.5);
        Assert.Equal("I need three apples.", Text("DialogText"));
        p.Do("wait 3.5");
        p.Use("Apples0").Use("Apples1").Use("Apples2").Use("Animals6", 0.5);
        Assert.Equal("Apples! Thank you.", Text("DialogText"));
        Assert.False(Active("Item1"));
        p.Do("wait 3.5");
        Assert.Equal(3, PlayerPrefs.GetInt("Animals6"));
        p.Use("Animals6", 0.5);
        Assert.Equal("Tasty apples.", Text("DialogText"));
    }

    [Fact]
    public void OwlsAndTheMaster()
    {
        // From an empty save, meeting Animals10 sets its key to 3 and removes it after its dialog.
        // Animals13's dialog reaches the end panel 16 seconds after arriving (3 + 4 + 9), with no
        // SecretEnd object, and returns to the main menu with credits 8 seconds later.
        using var p = new Play(s => { }).Continue();
        p.Do("goto Animals10", "wait 0.5");
        Assert.Equal("The runes lie in the altars.", Text("DialogText"));
        p.Do("wait 9");
        Assert.False(Active("Animals10"));
        Assert.Equal(3, PlayerPrefs.GetInt("Animals10"));
        p.Do("goto Animals13", "wait 3");
        Assert.Equal("You have come far, druid.", Text("DialogText"));
        p.Do("wait 4");
        Assert.Equal("The forest lives again.", Text("DialogText"));
        p.Do("wait 9");
        Assert.True(Active("EndPanel"));
        Assert.Null(Game.Find("SecretEnd"));
        p.Do("wait 8");
        Assert.True(Active("MainMenu"));
        Assert.True(Active("Credits"));
        Assert.Equal(States.MainMenu, GameManager.GameState);
    }

    [Fact]
    public void Puzzles()
    {
        using var p = new Play(s => s.Skills[1] = s.Skills[2] = s.Skills[3] = s.Skills[4] = s.Skills[5] = true).Continue();
        p.Do("press Alpha5");
        p.Use("PuzzlePillars0", 6).Use("PuzzlePillars1", 6);
        for (int i = 0; i < 2; i++)
        {
            // From the pillar's right side, so that the bear pushes it left.
            p.Do("goto PuzzlePillars2", "hold Horizontal 1", "wait 0.25", "hold Horizontal 0", "click Interface UsePress", "wait 6");
        }
        // Two pushes of PuzzlePillars2 leave the pillar positions in the order 2, 3, 1, 4, with
        // the pillar gates then open.
        Assert.Equal(new[] { 2, 3, 1, 4 }, GameManager.GameController.PuzzlePillars.Select(x => x.Position));
        Assert.True(Get<PuzzleGatesScript>("PuzzlePillarGates").Open);
        // Each element altar is used with its own skill: altar 1 with skill 1, altar 0 with 3,
        // altar 2 with 2 and altar 3 with 4. After all four, the puzzle altar shows its Sign and
        // grants skill 6.
        foreach (var (key, altar) in new[] { ("Alpha1", 1), ("Alpha3", 0), ("Alpha2", 2), ("Alpha4", 3) })
        {
            p.Do("press " + key);
            p.Use("PuzzleElements" + altar);
        }
        Assert.True(Game.Find("PuzzleAltar").transform.Find("Sign").gameObject.activeSelf);
        p.Use("PuzzleAltar");
        Assert.True(Active("Skill6"));
        Assert.True(SaveLoadScript.Nodes.Skills[6]);
    }

    [Fact]
    public void TrainingHints()
    {
        using var p = new Play().NewGame();
        // Twenty idle seconds leave the rune hint up with TrainingNum still 1. After the rune it
        // reaches 2, and casting on DeadPlants0 closes the window at TrainingNum 5.
        p.Do("wait 3");
        Assert.Equal("Move with the joystick.", Text("TrainingText"));
        p.Do("wait 8");
        Assert.Equal("Take the rune from the altar.", Text("TrainingText"));
        p.Do("wait 20");
        Assert.True(Active("TrainingWindow"));
        Assert.Equal(1, SaveLoadScript.Nodes.TrainingNum);
        p.Use("AltarWithRunes0");
        Assert.Equal("Open the spell panel.", Text("TrainingText"));
        p.Do("wait 10");
        Assert.Equal(2, SaveLoadScript.Nodes.TrainingNum);
        p.Do("click Interface ButtonSpell", "wait 2");
        Assert.Equal("Choose a skill on the wheel.", Text("TrainingText"));
        p.Do("wait 8");
        Assert.Equal("Cast growth on a dead plant.", Text("TrainingText"));
        p.Use("DeadPlants0");
        Assert.False(Active("TrainingWindow"));
        Assert.Equal(5, SaveLoadScript.Nodes.TrainingNum);
    }

    [Fact]
    public void PauseMenu()
    {
        // Cancel pauses by setting timeScale to 0, which in the stub player also makes every
        // frame's deltaTime 0 (timeScale / 60). Return restores 1, and so does leaving through
        // Exit, which lands on the main menu with Continue enabled.
        using var p = new Play().NewGame();
        p.Do("press Cancel");
        Assert.True(Active("Menu"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(States.Menu, GameManager.GameState);
        p.Do("click Menu Return");
        Assert.False(Active("Menu"));
        Assert.Equal(1, Time.timeScale);
        p.Do("click Interface ButtonMenu", "click Menu Settings");
        Assert.True(Active("Settings"));
        p.Do("press Cancel", "click Menu Exit", "wait 0.1");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("Interface"));
        Assert.True(Get<Button>("Continue").interactable);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Map()
    {
        // The save marks DeadPlants[0] true and Pits[1] as 1, and with it Icon0 and Icon20 stay
        // hidden while Icon2 and Icon21 show.
        using var p = new Play(s => { s.DeadPlants[0] = true; s.Pits[1] = 1; }).Continue();
        p.Do("goto Apples0", "press Map");
        Assert.True(Active("Map"));
        Assert.Equal(0, Time.timeScale);
        Vector3 druid = Place("Druid");
        // The sheet follows the druid as -6 × x + 72, compared to three decimals; a druid at x 10
        // puts the sheet at 12.
        Assert.Equal(-druid.x * 6 + 72, Game.Find("Sheet").transform.localPosition.x, 3);
        Assert.False(Active("Icon0"));
        Assert.True(Active("Icon2"));
        Assert.False(Active("Icon20"));
        Assert.True(Active("Icon21"));
        p.Do("press Map");
        Assert.False(Active("Map"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Settings()
    {
        using var p = new Play().NewGame();
        // Slider values are percents: 20 and 80 become volumes 0.2 on the canvas music source and
        // 0.8 on the druid's. Return stores them as ints. ShadowsChange toggles the quality level
        // between 1 (On) and 0 (Off).
        p.Do("click Interface ButtonMenu", "click Menu Settings", "slide MusicSlider 20", "slide SoundSlider 80");
        Assert.Equal(0.2f, GameManager.CanvasGame.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.8f, Get<AudioSource>("Druid").volume, 3);
        p.Do("click Settings ShadowsChange");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal("On", Text("Shadows"));
        p.Do("click Settings ShadowsChange");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal("Off", Text("Shadows"));
        p.Do("click Settings Return");
        Assert.Equal(20, PlayerPrefs.GetInt("Music"));
        Assert.Equal(80, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void Credits()
    {
        using var p = new Play();
        // The credits panel scrolls above y 100 within two seconds and closes by itself within 27.
        // Cancel closes it early.
        p.Do("click MainMenu Credits", "wait 2");
        Assert.True(Place("Panel").y > 100);
        p.Do("wait 25");
        Assert.False(Active("Credits"));
        p.Do("click MainMenu Credits", "wait 1", "press Cancel");
        Assert.False(Active("Credits"));
    }

    [Fact]
    public void Continue()
    {
        using var p = new Play(s =>
        {
            s.DruidPosX = 123;
            s.DruidPosZ = 7;
            s.Skills[1] = s.Skills[3] = true;
            s.Mushrooms[0] = s.Mushrooms[1] = true;
            s.Apples[0] = s.Apples[1] = s.Apples[2] = true;
            s.Animals[6] = 3;
            s.DeadPlants[2] = s.BigRocks[1] = s.CaveTorch[0] = true;
            s.Campfire[5] = false;
            s.Pits[0] = 1;
            s.Pits[2] = 2;
            s.PuzzlePillars = new[] { 2, 3, 1, 4 };
            s.PuzzleFlowers = new[] { 1, 6, 4, 3, 5, 2, 0 };
            s.PuzzlePillarGates = s.PuzzleFlowerGates = true;
        }).Continue();
        // The vectors are compared as strings, which the stub formats to two decimals.
        Assert.Equal(new Vector3(123, 0, 7).ToString(), Place("Druid").ToString());
        Assert.True(Active("Skill1") && Active("Skill3") && !Active("Skill2"));
        Assert.Equal("2", Count("Item3"));
        Assert.False(Active("Item1"));
        // Animals[6] at 3 counts as one completed quest.
        Assert.Equal(1, Controller.QuestCompleteCount);
        Assert.False(Active("Mushrooms0") || Active("BigRocks1"));
        Assert.True(Get<SearchObjectScript>("DeadPlants2").Searched);
        Assert.False(Get<FireScript>("Campfire5").Fire);
        Assert.True(Get<FireScript>("Campfire4").Fire);
        Assert.False(Get<BoxCollider>("Passage").enabled);
        Assert.Equal(1, Get<StateScript>("Pits0").Num);
        Assert.Equal(2, Get<StateScript>("Pits2").Num);
        Assert.Equal(-20.05f, Game.Find("PuzzlePillars2").transform.localPosition.x);
        Assert.Equal(6, Get<PuzzleFlowerScript>("PuzzleFlowers1").Position);
        Assert.True(Get<PuzzleGatesScript>("PuzzlePillarGates").Open && Get<PuzzleGatesFlowersScript>("PuzzleFlowerGates").Open);
    }

    [Fact]
    public void Language()
    {
        using var p = new Play();
        // Switching language relabels the open settings at once, and kr_KR also changes the
        // label's font and size. The choice survives Restart.
        p.Do("click MainMenu Settings", "click MainMenu SetLanguage ru_RU");
        Assert.Equal("Выкл", Text("Shadows"));
        p.Do("click MainMenu SetLanguage kr_KR");
        Assert.Equal("꺼짐", Text("Shadows"));
        Assert.Equal("Korean", Get<Text>("Shadows").font.name);
        Assert.Equal(19, Get<Text>("Shadows").fontSize);
        p.Do("press Cancel");
        p.NewGame().Do("wait 3");
        Assert.Equal("조이스틱으로 움직이세요.", Text("TrainingText"));
        p.Use("Animals6", 0.5);
        Assert.Equal("사슴", Text("ObjectName"));
        Assert.Equal("사과를 먹고 싶지만 닿지 않아요.", Text("DialogText"));
        p.Restart();
        Assert.Equal("kr_KR", GameManager.Language);
    }

    [Fact]
    public void DemoEnd()
    {
        using var p = new Play().NewGame();
        // SetDemo moves to the demo end state. Its two store buttons each log an OpenURL line, and
        // its Exit leaves a save behind and returns to the main menu.
        p.Do("click Canvas SetDemo");
        Assert.True(Active("DemoThanks"));
        Assert.Equal(States.DemoEnd, GameManager.GameState);
        p.Do("click DemoThanks SteamGamePage", "click DemoThanks GooglePlayGamePage", "click DemoThanks Exit", "wait 0.1");
        Assert.Contains("OpenURL https://store.steampowered.com/app/552390/Druid/", p.Log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.ElriTec.Druid", p.Log);
        Assert.True(SaveLoadScript.SaveExists());
        Assert.True(Active("MainMenu"));
        Assert.False(Active("DemoThanks"));
    }

    [Fact]
    public void LinksAndExit()
    {
        using var p = new Play();
        // Five link buttons give five OpenURL lines. Exit writes the SDK exit line and sets
        // Game.Quit.
        p.Do("click MainMenu ButtonVk", "click MainMenu ButtonFacebook", "click MainMenu ButtonTwitter", "click MainMenu ButtonSteam", "click MainMenu ButtonOurNewGame");
        Assert.Equal(5, p.Log.Split('\n').Count(l => l.StartsWith("OpenURL https://")));
        p.Do("click MainMenu Exit");
        Assert.Contains("SDK: exit", p.Log);
        Assert.True(p.Game.Quit);
    }

    [Fact]
    public void Ads()
    {
        // Continuing shows one interstitial ad. Opening the map logs a rewarded video followed by
        // its load and completion lines in that order, and leaving through the pause menu shows
        // the second interstitial.
        using var p = new Play(s => { }).Continue();
        Assert.Contains("SDK: interstitial ad", p.Log);
        p.Do("press Map");
        Assert.Contains("SDK: rewarded video ad\nonAdsLoad\nvideo complete", p.Log);
        p.Do("press Map", "click Interface ButtonMenu", "click Menu Exit");
        Assert.Equal(2, p.Log.Split('\n').Count(l => l == "SDK: interstitial ad"));
    }

    [Fact]
    public void Creatures()
    {
        // Animators run only near the druid: at Mountain0 the Crow's is on and LittleBird's is
        // off, and Animals3's turns off once the druid moves on to Rabbits0. The stub player's
        // only visibility rule is a camera within 20 units in x and 12 in z.
        using var p = new Play().NewGame();
        p.Do("goto Mountain0");
        Assert.True(Get<Animator>("Crow").enabled);
        Assert.False(Get<Animator>("LittleBird").enabled);
        // Once approached, the crow rises at velocity y 5 and is gone within six seconds.
        p.Do("goto Crow", "wait 1");
        Assert.Equal(5, Get<Rigidbody>("Crow").velocity.y);
        p.Do("wait 5");
        Assert.False(Active("Crow"));
        p.Do("goto Animals3");
        Assert.True(Get<Animator>("Animals3").enabled);
        p.Do("goto Rabbits0");
        Assert.False(Get<Animator>("Animals3").enabled);
        Assert.True(Game.Find("Rabbits0").transform.Find("Rabbit0").GetComponent<AudioSource>().isPlaying);
        p.Do("goto TremorRocks");
        Assert.Contains("Fall!", Get<Animator>("TremorRocks").ToString());
    }
}

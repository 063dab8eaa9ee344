/*
 * Checks game rules end to end: each test builds a Play session from a save that a lambda edits,
 * starts it with Continue or NewGame, then drives it with Use on named objects and with Do command
 * strings such as goto, wait, hold, press and click. Assertions read the scene through Play's
 * static helpers and read the static state on GameManager, Controller and SaveLoadScript. Each
 * session is disposed by its using declaration when the test ends.
 */
using System.Collections.Generic;
using com.brirevio.sdk;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths the jobs rest on, grouped by part.</summary>
public class RuleTests
{
    // Quests and dialogue

    [Fact]
    public void FewerThanThreeItemsAreNotHandedIn()
    {
        using var p = new Play(s => s.Animals[6] = 1).Continue();
        // Animal 6 starts at state 1 and only two apples are picked up. Handing them over is
        // refused, so the count stays 2 and the animal's state stays unchanged.
        p.Use("Apples0").Use("Apples1").Use("Animals6", 0.5);
        Assert.Equal("I need three apples.", Text("DialogText"));
        Assert.Equal("2", Count("Item1"));
        Assert.Equal(1, SaveLoadScript.Nodes.Animals[6]);
    }

    [Fact]
    public void DialogTimeFollowsTextLength()
    {
        using var p = new Play().NewGame();
        // 50 characters stay 4.5 s, then 22 characters stay 3.5 s.
        p.Use("Animals6", 4.3);
        Assert.Equal("I would like some apples, but I cannot reach them.", Text("DialogText"));
        // 4.3 + 0.3 = 4.6 s passes the first line's 4.5 s, so the second line is now showing.
        p.Do("wait 0.3");
        Assert.Equal("Bring me three apples.", Text("DialogText"));
        // The second line began at 4.5 s and lasts until 8.0 s. At 7.8 s the window is still open,
        // and at 8.1 s it has closed.
        p.Do("wait 3.2");
        Assert.True(Active("DialogWindow"));
        p.Do("wait 0.3");
        Assert.False(Active("DialogWindow"));
    }

    [Fact]
    public void SecretEndingNeedsTwentyOneMagicMushrooms()
    {
        using var p = new Play(s =>
        {
            for (int i = 0; i < 20; i++)
            {
                s.MagicMushrooms[i] = true;
            }
            // The fish handed to the cat is the twenty-first.
            s.Animals[0] = s.Animals[4] = 3;
        }).Continue();
        Assert.Equal(21, GameManager.MagicMushroomCount);
        // After reaching animal 13, the waits let the mushroom message appear, then the switch to
        // SecretEnd with End0 shown, then the closing line.
        p.Do("goto Animals13", "wait 7");
        Assert.Equal("You found the magic mushrooms.", Text("DialogText"));
        p.Do("wait 17");
        Assert.Equal(States.SecretEnd, GameManager.GameState);
        Assert.True(Active("End0"));
        p.Do("wait 19");
        Assert.Equal("Now you are a Master too.", Text("DialogText"));
    }

    // Skills

    [Fact]
    public void ShoulderButtonsSkipSkillsNotOwnedAndWrapBetweenNineAndZero()
    {
        using var p = new Play(s => s.Skills[0] = s.Skills[1] = s.Skills[9] = true).Continue();
        // Each hold with 1 then 0 is one press and release, so it moves one step. RB steps up and
        // wraps from 9 to 0. LB steps down, wraps from 0 to 9, and from 9 skips the unowned 8 to 2
        // to land on 1.
        p.Do("hold RB 1", "hold RB 0");
        Assert.Equal(9, GameManager.ActiveSkill);
        p.Do("hold RB 1", "hold RB 0");
        Assert.Equal(0, GameManager.ActiveSkill);
        p.Do("hold LB 1", "hold LB 0");
        Assert.Equal(9, GameManager.ActiveSkill);
        p.Do("hold LB 1", "hold LB 0");
        Assert.Equal(1, GameManager.ActiveSkill);
    }

    // Puzzles

    [Fact]
    public void FlowerGatesOpenOnlyOnTheirColours()
    {
        // Flower 6 starts at position 6, and one use wraps it round to 0.
        using var p = new Play(s => { s.Skills[1] = true; s.PuzzleFlowers = new[] { 0, 6, 4, 3, 5, 2, 6 }; }).Continue();
        p.Use("PuzzleFlowers6");
        Assert.Equal(0, Get<PuzzleFlowerScript>("PuzzleFlowers6").Position);
        Assert.False(Get<PuzzleGatesFlowersScript>("PuzzleFlowerGates").Open);
        // The gate opens and the rainbow flag is set only once flower 0 has been turned as well.
        p.Use("PuzzleFlowers0");
        Assert.True(Get<PuzzleGatesFlowersScript>("PuzzleFlowerGates").Open);
        Assert.True(Controller.PuzzleRainbow);
    }

    [Fact]
    public void PillarsDoNotMovePastTheFirstOrLastSlot()
    {
        using var p = new Play(s => s.Skills[1] = s.Skills[5] = true).Continue();
        // Alpha5 selects skill 5 before the pillar is used, and the second argument to Use lets
        // the move finish.
        p.Do("press Alpha5");
        p.Use("PuzzlePillars3", 6);
        // Pillar 3 ends at slot 4 with its matching x. The later move on pillar 0 leaves it at
        // slot 1, and the gates stay shut.
        Assert.Equal(4, Get<PillarScript>("PuzzlePillars3").Position);
        Assert.Equal(20.05f, Game.Find("PuzzlePillars3").transform.localPosition.x);
        p.Do("goto PuzzlePillars0", "hold Horizontal 1", "wait 0.25", "hold Horizontal 0", "click Interface UsePress", "wait 6");
        Assert.Equal(1, Get<PillarScript>("PuzzlePillars0").Position);
        Assert.False(Get<PuzzleGatesScript>("PuzzlePillarGates").Open);
    }

    [Fact]
    public void CavesWarmOnlyWhenAllTheirFiresBurn()
    {
        using var p = new Play(s => s.Skills[1] = s.Skills[3] = true).Continue();
        p.Do("press Alpha3");
        // With one of the two fires lit, the cave is still cold.
        p.Use("Campfire0");
        Assert.False(GameManager.QuestCaveHot);
        Assert.True(Get<CaveScript>("HotCave").Cold);
        p.Use("Campfire1");
        Assert.True(GameManager.QuestCaveHot);
        Assert.False(Get<CaveScript>("HotCave").Cold);
        p.Use("Animals0", 0.5);
        Assert.True(Active("Item5"));
        // A cave with no fires passes both checks.
        CaveScript cave = Get<CaveScript>("ColdCave");
        // With an empty list there is no fire to fail either check, so SearchHot and SearchCold
        // both return true.
        cave.Fires = new GameObject[0];
        Assert.True(cave.SearchHot() && cave.SearchCold());
    }

    // Restoring a save

    [Fact]
    public void FireplacesTakeTheirWoodAfterTheWoodIsCounted()
    {
        // Four woods are restored and fireplace 0 is lit, which leaves one wood. That count
        // depends on the fireplace taking its wood only after all four were counted.
        using var p = new Play(s => s.Woods[0] = s.Woods[1] = s.Woods[2] = s.Woods[3] = s.Fireplace[0] = true).Continue();
        Assert.Equal("1", Count("Item7"));
        Assert.True(Game.Find("FireplaceSpot0").transform.Find("Fire").gameObject.activeSelf);
    }

    [Fact]
    public void HoneyAndFishAreHandedOverOnRestore()
    {
        // On restore, state 3 for animals 0, 2, 3 and 4 takes the honey and the fish out of the
        // inventory and shows honey on animal 3. The cat's fish adds one magic mushroom, and four
        // quests count as complete.
        using var p = new Play(s => s.Animals[0] = s.Animals[2] = s.Animals[3] = s.Animals[4] = 3).Continue();
        Assert.False(Active("Item0"));
        Assert.False(Active("Item5"));
        Assert.True(Get<Animator>("Animals3").GetBool("Honey"));
        Assert.Equal(1, GameManager.MagicMushroomCount);
        Assert.Equal(4, Controller.QuestCompleteCount);
    }

    // Language

    [Fact]
    public void LocalizeFallsBackToEnglishWhereATranslationIsMissing()
    {
        using var p = new Play(language: "kr_KR");
        // Removing the kr_KR entry for OFF makes Localize use the English text and log the missing
        // language.
        GameManager.LocalizeText["OFF"].Remove("kr_KR");
        try
        {
            p.Do("click MainMenu Settings");
            Assert.Equal("Off", Text("Shadows"));
            Assert.Contains("нет перевода для языка kr_KR", p.Log);
        }
        finally
        {
            // The static table was changed above, so it is cleared even when an assertion fails,
            // which keeps the change out of later tests.
            GameManager.LocalizeText = null;
        }
    }

    // The SDK's user info

    [Fact]
    public void UserInfoReadsTheJavaObjectsGetters()
    {
        // The Java object answers each named getter from the dictionary.
        var java = new AndroidJavaObject(new Dictionary<string, object> { ["getUserId"] = "7", ["getUserName"] = "Ann", ["getUserToken"] = "t0k" });
        UserInfo user = UserInfo.FromJavaObject(java);
        Assert.Equal(("7", "Ann", "t0k"), (user.userId, user.userName, user.userToken));
        // With no getters to answer, FromJavaObject lets the failure through instead of returning
        // a user.
        Assert.ThrowsAny<System.Exception>(() => UserInfo.FromJavaObject(new AndroidJavaObject(new Dictionary<string, object>())));
    }
}

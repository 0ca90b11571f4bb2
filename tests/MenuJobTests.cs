using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The main menu's jobs, played by taps as the start program plays them.
public class MenuJobTests
{
    internal static Database DB { get { return GameObject.Find("DATABASE").GetComponent<Database>(); } }
    internal static void Middle() { Host.Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0)); }
    internal static void Tap(string name, float wait = 1) { SceneTests.Tap(name); Host.Frames(wait); }

    internal static void MainMenu()
    {
        SceneTests.Start();
        Host.Frames(6);
        Middle();
        Host.Frames(1);
    }

    internal static void PickHero(string mode)
    {
        MainMenu();
        Tap(mode);
        Tap("Select", 2);
    }

    // Hero picker, mission map, story cinematic, then the mission loads.
    [Fact]
    public void StoryModeRunsTheCinematicThenLoadsTheMission()
    {
        PickHero("StoryMode");
        Tap("mapNode", 2);
        Assert.Contains("Raiders hit", Host.ScreenText());
        for (int i = 0; i < 3; i++) { Middle(); Host.Frames(1); }
        Host.Frames(1);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        Assert.Equal(1, DB.activeStoryChapter);
        Assert.Equal(3, DB.levelToLoad);
        Assert.Empty(Engine.errors);
    }

    // Swiping the picker moves to the next hero and wraps back to the first.
    [Fact]
    public void HeroPickerSwipesAndWraps()
    {
        MainMenu();
        Tap("StoryMode");
        Tap("SwipeRight");
        Assert.Contains("Romanov", Host.ScreenText());
        Tap("SwipeLeft");
        Tap("SwipeLeft");
        Assert.Contains("McGraw", Host.ScreenText());
    }

    // A challenge mission starts on the tap of the selected node.
    [Fact]
    public void ChallengeModeLoadsTheChallengeMap()
    {
        PickHero("Challenge");
        Tap("mapNode", 2);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        Assert.Equal(1, DB.activeChallengeChapter);
        Assert.Equal(4, DB.levelToLoad);
    }

    // The store stand-in answers unpaid, so the boost fails; a paid answer boosts the hero.
    [Fact]
    public void HeroBoostFailsUnpaidAndMaxesTheLevelWhenPaid()
    {
        PickHero("Legends");
        Tap("JSBoostButton");
        Tap("JSBoostButton", 0.5f);
        Assert.Contains("购买失败", Host.ScreenText());
        Assert.Equal(1, DB.legends[0].level);
        Host.Frames(2);
        Host.Store.AnswerPaid();
        Tap("JSBoostButton");
        Tap("JSBoostButton", 0.5f);
        Assert.Equal(DB.maxLevel, DB.legends[0].level);
        Assert.True(DB.legends[0].perkList[4].unlocked);
    }

    // The custom setup picks a map by player count, edits a slot and starts the battle;
    // a game with one team is refused.
    [Fact]
    public void CustomGameNeedsTwoTeams()
    {
        MainMenu();
        Tap("Custom");
        Tap("RightArrow_Players", 0.3f);
        Assert.Contains("Players : 3", Host.ScreenText());
        Tap("LeftArrow_Players", 0.3f);
        Tap("ContinueButton");
        Tap("legendSlot1", 0.5f);
        Tap("LeftArrow_2", 0.3f);
        Assert.Contains("Team 1", Host.ScreenText());
        Tap("BackToMap", 0.5f);
        Tap("StartBattle", 2);
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Tap("legendSlot1", 0.5f);
        Tap("RightArrow_2", 0.3f);
        Tap("BackToMap", 0.5f);
        Tap("StartBattle", 2);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        Assert.Equal(0, DB.levelToLoad);
        Assert.Equal(new[] { 1, 2 }, new[] { DB.activeTeams[0], DB.activeTeams[1] });
    }

    // Volumes change, show and are saved; the cloud save comes back through the mailbox.
    [Fact]
    public void OptionsSaveVolumesAndLoadTheCloudSave()
    {
        MainMenu();
        File.WriteAllText(CloudSaveStandIn.FilePath, "6|0|0|0||@1|0|0|0||@1|0|0|0||@0|0|0|0||");
        Tap("Options");
        Tap("LeftArrow", 0.3f);
        Tap("LeftArrow2", 0.3f);
        Assert.Contains("90%", Host.ScreenText());
        Tap("Cancel");
        PlayerPrefs.Reload();
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Music"), 3);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Sound"), 3);
        Tap("Options");
        Tap("iCloud");
        Assert.Equal(6, DB.legends[0].level);
    }

    // Save and exit suspends the battle; the menu's mode button resumes it.
    [Fact]
    public void SuspendedStoryResumesWhereItStopped()
    {
        BattleJobTests.StoryBattle();
        BattleJobTests.TapTile(2, 2);
        BattleJobTests.TapTile(2, 4, 2);
        BattleJobTests.TapTile(2, 4);
        Tap("Menu");
        Tap("SaveAndExit", 0.3f);
        Tap("SaveAndExit", 5);
        Assert.True(PlayerPrefs.HasKey("SuspendStory"));
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Middle();
        Host.Frames(1);
        Tap("StoryMode", 3);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        Assert.Equal(UnitType.gunslinger, Host.Brain.grid.row[2].column[4].unit.unitType);
        Assert.Null(Host.Brain.grid.row[2].column[2].unit);
    }

    // A won challenge shows the victory screen, returns to the challenge map with the
    // score kept, and toasts the level gained.
    [Fact]
    public void ChallengeVictoryReturnsToTheMapWithScoreAndLevel()
    {
        PickHero("Challenge");
        Tap("mapNode", 4);
        BattleJobTests.TapTile(1, 2);
        BattleJobTests.TapTile(1, 3, 2);
        BattleJobTests.TapTile(1, 4);
        BattleJobTests.TapTile(1, 4, 5);
        Assert.True(Host.Brain.victory);
        Assert.Contains("Victory", Host.ScreenText());
        Assert.NotEmpty(UnityEngine.Analytics.Analytics.events);
        Middle();
        Host.Frames(5);
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Assert.True(DB.legends[0].challengeMissions[0].score > 0);
        Assert.Equal(2, DB.legends[0].level);
        Assert.Contains("升级", Host.ScreenText());
        Assert.Contains("Challenge 2", Host.ScreenText());
        Assert.Empty(Engine.errors);
    }
}

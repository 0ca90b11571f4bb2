/*
 * Checks that Database writes legend progress and options with save and reads them back, and that
 * unlockPerks unlocks perks up to each legend's level. Each test first points PlayerPrefs at a new
 * temp file, then builds a fresh Database through MakeDatabase. Tests share that environment
 * variable and the Engine state, so they must not run in parallel.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Progress and options saved through PlayerPrefs and read back, perks unlocked by level.
public class DatabaseTests
{
    static Legend MakeLegend(int stories, int challenges)
    {
        // perkOrder gives the order in which perks unlock: with {1, 0, 2}, level 2 unlocks
        // perkList[1] and perkList[0] and leaves perkList[2] locked.
        Legend legend = new Legend { perkOrder = new[] { 1, 0, 2 } };
        legend.perkList = new[] { new Perk(), new Perk(), new Perk() };
        legend.storyMissions = new StoryMission[stories];
        for (int i = 0; i < stories; i++) legend.storyMissions[i] = new StoryMission();
        legend.challengeMissions = new StoryMission[challenges];
        for (int i = 0; i < challenges; i++) legend.challengeMissions[i] = new StoryMission();
        return legend;
    }

    static Database MakeDatabase()
    {
        // Reset clears the Engine state, including errors, left by an earlier test.
        Engine.Reset();
        Engine.BeginLoad();
        Database db = new GameObject("DATABASE").AddComponent<Database>();
        // The first legend has three story and two challenge missions and the second has two and
        // none. The load test's field counts depend on these sizes.
        db.legends = new[] { MakeLegend(3, 2), MakeLegend(2, 0) };
        Engine.EndLoad();
        return db;
    }

    static void FreshPrefs()
    {
        // A new Guid per call keeps one test's saved keys out of the next test's prefs file.
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".prefs");
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", path);
        PlayerPrefs.Reload();
    }

    [Fact]
    public void SaveThenLoadGivesProgressAndOptionsBack()
    {
        FreshPrefs();
        Database db = MakeDatabase();
        db.legends[0].level = 4; db.legends[0].xp = 120; db.legends[0].lastPlayedStoryMission = 2;
        db.legends[0].storyMissions[1].score = 3; db.legends[0].challengeMissions[1].score = 2;
        db.legends[1].level = 1; db.legends[1].lastPlayedChallengeMission = 1;
        db.musicVolume = 0.4f; db.SFXVolume = 0.7f; db.lastStoryLegendSelected = 1;
        db.save(false);

        // Reloading rereads the prefs file, so the asserts check what save wrote to storage, not
        // values still held in memory.
        PlayerPrefs.Reload();
        Database loaded = MakeDatabase();   // Awake loads the local save

        Assert.Equal(4, loaded.legends[0].level);
        Assert.Equal(120, loaded.legends[0].xp);
        Assert.Equal(2, loaded.legends[0].lastPlayedStoryMission);
        Assert.Equal(3, loaded.legends[0].storyMissions[1].score);
        Assert.Equal(2, loaded.legends[0].challengeMissions[1].score);
        Assert.Equal(1, loaded.legends[1].lastPlayedChallengeMission);
        Assert.Equal(0.4f, loaded.musicVolume);
        Assert.Equal(0.7f, loaded.SFXVolume);
        Assert.Equal(1, loaded.lastStoryLegendSelected);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EmptyScoreFieldsLeaveScoresAndExtraChallengeScoresAreDropped()
    {
        FreshPrefs();
        Database db = MakeDatabase();
        db.legends[0].storyMissions[0].score = 9;
        // Legends are split by '@' and fields by '|'. The first field is the level (2, then 3).
        // The empty field leaves story score 9 untouched. Of the '*'-separated challenge scores 7,
        // 8 and 9, only two missions exist, so 9 is dropped.
        db.load("2|5|1|0||7*8*9@3|0|0|0||");
        Assert.Equal(2, db.legends[0].level);
        Assert.Equal(9, db.legends[0].storyMissions[0].score);
        Assert.Equal(8, db.legends[0].challengeMissions[1].score);
        Assert.Equal(3, db.legends[1].level);
    }

    [Fact]
    public void UnlockPerksFollowsPerkOrderUpToTheLevel()
    {
        FreshPrefs();
        Database db = MakeDatabase();
        db.legends[0].level = 2;
        db.unlockPerks();
        Assert.True(db.legends[0].perkList[1].unlocked);
        Assert.True(db.legends[0].perkList[0].unlocked);
        Assert.False(db.legends[0].perkList[2].unlocked);
        Assert.False(db.legends[1].perkList[1].unlocked);
    }

    [Fact]
    public void CloudSaveWritesTheCloudStringOnly()
    {
        FreshPrefs();
        Database db = MakeDatabase();
        db.legends[0].level = 6;
        // save(true) puts the level first in cloudData and leaves the local "Data" key unset.
        db.save(true);
        Assert.StartsWith("6|", db.cloudData);
        Assert.False(PlayerPrefs.HasKey("Data"));
    }
}

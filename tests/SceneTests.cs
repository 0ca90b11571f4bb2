using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs run through the host's scenes, as the start program runs them.
public class SceneTests
{
    internal static void Start(bool editor = false)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(dir, "prefs"));
        Environment.SetEnvironmentVariable("UNITY_CLOUDSAVE", Path.Combine(dir, "cloud"));
        PlayerPrefs.Reload();
        Debug.output = s => { };
        Host.Start(editor);
    }

    internal static void Tap(string name)
    {
        Vector3? p = Host.ScreenPointOf(name);
        Assert.True(p.HasValue, name + " is not on the screen");
        Host.Tap(p.Value);
    }

    // A tap after the warm-up shows the main menu; Escape quits.
    [Fact]
    public void TitleThenMainMenu()
    {
        Start();
        Host.Frames(6);
        Assert.Null(Host.ScreenPointOf("StoryMode"));
        Host.Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Host.Frames(1);
        Assert.NotNull(Host.ScreenPointOf("StoryMode"));
        Assert.Contains("text: Options", Host.ScreenText());
        Application.isQuitting = false;
        Host.Key("escape");
        Assert.True(Application.isQuitting);
        Application.isQuitting = false;
        Assert.Empty(Engine.errors);
    }

    // The battle scene loads the map: terrain, buildings and units on the board.
    [Fact]
    public void BattleStartPutsTheMapOnTheBoard()
    {
        Start();
        Host.Frames(0.5f);
        Database db = GameObject.Find("DATABASE").GetComponent<Database>();
        db.levelToLoad = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
        Host.Frames(1);
        MotherBrain brain = Host.Brain;
        Assert.NotNull(brain);
        Tile saloon = brain.grid.row[1].column[1];
        Assert.Equal(BuildingType.saloon, saloon.building.buildingType);
        Assert.Equal(1, saloon.building.faction);
        Assert.Equal(TerrainType.road, brain.grid.row[2].column[2].terrain);
        Assert.Equal(UnitType.gunslinger, brain.grid.row[2].column[1].unit.unitType);
        // The hero slot (LEGEND) becomes the unit of faction 1's legend, Johnny.
        Assert.Equal((UnitType)db.legends[0].unitPrefab, brain.grid.row[1].column[2].unit.unitType);
        Assert.Equal(2, brain.grid.row[7].column[8].unit.faction);
        Assert.Empty(Engine.errors);
    }
}

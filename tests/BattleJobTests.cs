using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The battle's jobs, played by taps on the story, challenge and custom maps.
public class BattleJobTests
{
    static MotherBrain Brain { get { return Host.Brain; } }
    static Tile At(int row, int column) { return Brain.grid.row[row].column[column]; }
    internal static void TapTile(int row, int column, float wait = 1) { Host.Tap(Host.ScreenPointOfTile(row, column)); Host.Frames(wait); }

    /// <summary>The first story mission, at its briefing cinematic.</summary>
    internal static void StoryBriefing()
    {
        MenuJobTests.PickHero("StoryMode");
        MenuJobTests.Tap("mapNode");
        for (int i = 0; i < 3; i++) { MenuJobTests.Middle(); Host.Frames(1); }
        Host.Frames(3);
    }

    /// <summary>The first story mission, briefing done, faction 1 to move.</summary>
    internal static void StoryBattle()
    {
        StoryBriefing();
        for (int i = 0; i < 5; i++) { MenuJobTests.Middle(); Host.Frames(1); }
        Host.Frames(2);
    }

    static void CustomBattle()
    {
        MenuJobTests.MainMenu();
        MenuJobTests.Tap("Custom");
        MenuJobTests.Tap("ContinueButton");
        MenuJobTests.Tap("StartBattle", 6);
    }

    // The briefing runs its dialog and tile actions and is advanced by taps.
    [Fact]
    public void BriefingCinematicAdvancesByTap()
    {
        StoryBriefing();
        Assert.True(Brain.cinematicMode);
        Assert.Contains("settlement", Host.ScreenText());
        for (int i = 0; i < 5; i++) { MenuJobTests.Middle(); Host.Frames(1); }
        Assert.False(Brain.cinematicMode);
        Assert.Equal(new Vector2(6, 6), Brain.cinematicTiles[1]);
    }

    // Ending the turn runs the AI's turn (it buys and moves) and a new round starts
    // with income paid.
    [Fact]
    public void EndTurnRunsTheAITurnAndANewRound()
    {
        CustomBattle();
        int unitsBefore = GameObject.FindGameObjectsWithTag("Unit").Length;
        MenuJobTests.Tap("Menu");
        MenuJobTests.Tap("EndTurn", 20);
        Assert.Equal(1, Brain.activeFaction);
        Assert.Equal(2, Brain.currentRound);
        Assert.Equal(500, Brain.money[0]);
        Assert.True(GameObject.FindGameObjectsWithTag("Unit").Length > unitsBefore);
        Assert.True(Brain.money[1] < 400);
        Assert.False(Brain.day);
        Assert.Empty(Engine.errors);
    }

    // A unit moves by path cost within its range; a tap elsewhere undoes the move; a tap
    // beyond its reach does nothing.
    [Fact]
    public void MoveUndoAndOutOfReach()
    {
        StoryBattle();
        TapTile(2, 2, 0.5f);
        TapTile(5, 9, 0.5f);
        Assert.Equal(UnitType.gunslinger, At(2, 2).unit.unitType);
        TapTile(2, 2, 0.5f);
        TapTile(2, 4, 2);
        Assert.Equal(UnitType.gunslinger, At(2, 4).unit.unitType);
        TapTile(0, 0, 1);
        Assert.Equal(UnitType.gunslinger, At(2, 2).unit.unitType);
        Assert.Null(At(2, 4).unit);
    }

    /// <summary>The first challenge mission, Johnny moved beside the wounded ghoul on cover.</summary>
    static void JohnnyBesideTheGhoul()
    {
        MenuJobTests.PickHero("Challenge");
        MenuJobTests.Tap("mapNode", 4);
        TapTile(1, 2);
        TapTile(1, 3, 2);
    }

    // The attack preview shows a damage range, then combat takes the defender's health.
    [Fact]
    public void AttackPreviewThenCombat()
    {
        JohnnyBesideTheGhoul();
        TapTile(1, 4);
        Assert.Matches("[0-9]+-[0-9]+", Host.ScreenText());
        TapTile(1, 4, 5);
        Assert.Null(At(1, 4).unit);
        Assert.True(At(1, 3).unit.turnDone);
    }

    // Damage falls with the victim's cover and a monster armour perk against a monster; a unit
    // of the attacker's side beside the victim does not shield it.
    [Fact]
    public void DamageFallsWithCoverAndArmourNotWithTheAttackersShield()
    {
        JohnnyBesideTheGhoul();
        Unit johnny = At(1, 3).unit, ghoul = At(1, 4).unit;
        johnny.calculateDamage(ghoul, false);
        int onCover = johnny.maxPotential;
        At(1, 4).terrain = TerrainType.desert;
        johnny.calculateDamage(ghoul, false);
        Assert.True(onCover < johnny.maxPotential);
        int inTheOpen = johnny.maxPotential;
        johnny.neighborShielding = 0.5f;
        johnny.calculateDamage(ghoul, false);
        Assert.Equal(inTheOpen, johnny.maxPotential);
        ghoul.health = 100;
        ghoul.calculateDamage(johnny, false);
        int unarmoured = ghoul.maxPotential;
        MenuJobTests.DB.legends[0].perkList = new[] { new Perk { unlocked = true, effects = new[] { new PerkEffect { effectAllUnits = true, buffType = BuffType.monsterArmor, power = 0.5f } } } };
        johnny.applyPerks(0, false);
        ghoul.calculateDamage(johnny, false);
        Assert.True(ghoul.maxPotential < unarmoured);
    }

    static void Place(Unit unit, int row, int column)
    {
        unit.myTile.unit = null;
        unit.myTile = At(row, column);
        At(row, column).unit = unit;
    }

    // At upkeep a graveyard heals the wounded units of its owner beside it, not its enemies.
    [Fact]
    public void GraveyardHealsOnlyItsOwnersUnits()
    {
        MenuJobTests.PickHero("Challenge");
        MenuJobTests.Tap("mapNode", 4);
        Unit ghoul = At(1, 4).unit, rifleman = At(2, 1).unit;
        Place(ghoul, 8, 7);
        Place(rifleman, 8, 9);
        rifleman.health = 50;
        Brain.graveyardHeals[1] = 20;
        Brain.activeFaction = 2;
        Brain.StartCoroutine(Brain.doUpkeep());
        Host.Frames(1);
        Assert.Equal(30, ghoul.health);
        Assert.Equal(50, rifleman.health);
    }

    // An AI buy rule for a small army adds its bonus once, however many units stand on the board.
    [Fact]
    public void AIBuyBonusCountsOncePerRule()
    {
        CustomBattle();
        Unit gunslinger = Brain.unitPrefabs[0].GetComponent<Unit>();
        PriorityAdjustment[] shipped = gunslinger.priorityInfo.adjustments;
        gunslinger.priorityInfo.adjustments = new[] { new PriorityAdjustment { totalUnitCountLessThan = 20, adjustment = 7 } };
        try
        {
            Brain.activeFaction = 2;
            Brain.AIPurchaseUnits();
            Assert.Equal(gunslinger.priorityInfo.basePriority + 7, Brain.priceLists[1].priority[0]);
        }
        finally { gunslinger.priorityInfo.adjustments = shipped; }
    }

    // The doctor heals a wounded ally; the snake oil man oils an ally.
    [Fact]
    public void HealAndBuff()
    {
        StoryBattle();
        TapTile(3, 2, 0.5f);
        TapTile(2, 2);
        TapTile(2, 2, 3);
        Assert.InRange(At(2, 2).unit.health, 90, 102);
        TapTile(3, 3, 0.5f);
        TapTile(3, 2);
        TapTile(3, 2, 3);
        Assert.Equal(2, At(3, 2).unit.snakeOilTurns);
        Assert.Equal(0.1f, At(3, 2).unit.snakeOilPower, 3);
    }

    // A capture wears the building down; the engineer blasts a cliff into rubble.
    [Fact]
    public void CaptureAndDestroyCliff()
    {
        StoryBattle();
        TapTile(2, 2, 0.5f);
        TapTile(2, 4, 2);
        TapTile(2, 5);
        TapTile(2, 5, 4);
        Assert.True(At(2, 5).building.health < 100);
        TapTile(4, 2, 0.5f);
        TapTile(4, 4, 2);
        TapTile(4, 5);
        TapTile(4, 5, 4);
        Assert.Equal(TerrainType.rubble, At(4, 5).terrain);
    }

    // Recruiting previews on the first tap, buys on the second, and places the unit.
    [Fact]
    public void RecruitAndPlace()
    {
        StoryBattle();
        TapTile(1, 1);
        MenuJobTests.Tap("slot0", 0.5f);
        Assert.Contains("Gunslinger", Host.ScreenText());
        MenuJobTests.Tap("slot0");
        TapTile(0, 1, 2);
        Assert.Equal(300, Brain.money[0]);
        Assert.Equal(UnitType.gunslinger, At(0, 1).unit.unitType);
        Assert.Equal(1, At(0, 1).unit.faction);
    }

    /// <summary>The first challenge mission of the hero a swipe brings up.</summary>
    static void ChallengeOf(string swipe)
    {
        MenuJobTests.MainMenu();
        MenuJobTests.Tap("Challenge");
        MenuJobTests.Tap(swipe);
        MenuJobTests.Tap("Select", 2);
        MenuJobTests.Tap("mapNode", 4);
    }

    static void Beat(int faction)
    {
        foreach (Unit u in Brain.masterUnitArray.Where(u => u && u.faction == faction).ToArray()) Brain.StartCoroutine(u.die(null));
        Host.Frames(1);
    }

    // The scene's ChangeVictoryCondition sets its map's rule: McGraw's mission needs every
    // other faction beaten, Romanov's only factions 2 and 4 while the allied 3 stands.
    [Fact]
    public void MapVictoryRulesNameTheFactionsToBeat()
    {
        ChallengeOf("SwipeLeft");
        Assert.Equal(VictoryCondition.defeatAll, MenuJobTests.DB.victoryCondition);
        Beat(2);
        Beat(3);
        Assert.False(Brain.victory);
        Beat(4);
        Assert.True(Brain.victory);
        ChallengeOf("SwipeRight");
        Beat(2);
        Assert.False(Brain.victory);
        Beat(4);
        Assert.True(Brain.victory);
        Assert.Equal(PlayerStatus.AI, Brain.players[2]);
    }

    // Surrendering twice is a defeat, which the victory key does not turn into a win, and
    // the game goes back to the menu.
    [Fact]
    public void SurrenderIsADefeat()
    {
        StoryBattle();
        MenuJobTests.Tap("Menu");
        MenuJobTests.Tap("Surrender", 0.3f);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        MenuJobTests.Tap("Surrender", 0.5f);
        Host.Key("v");
        Host.Frames(6);
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, MenuJobTests.DB.legends[0].storyMissions[0].score);
    }

    // The editor paints terrain, draws cliff art by the neighbours, places a doodad and
    // units, marks a cinematic tile, and saves the map in loadMap's format.
    [Fact]
    public void EditorPaintsAndSavesTheMap()
    {
        SceneTests.Start(true);
        Host.Frames(1);
        Host.Key("e");
        Host.Key("e");
        TapTile(0, 0, 0.2f);
        Host.Key("e");
        Host.Key("e");
        foreach (int[] t in new[] { new[] { 3, 3 }, new[] { 2, 3 }, new[] { 3, 2 }, new[] { 3, 4 }, new[] { 2, 2 } }) TapTile(t[0], t[1], 0.2f);
        Host.Key("tab");
        TapTile(5, 5, 0.5f);
        for (int i = 0; i < 2; i++) Host.Key("tab");
        TapTile(0, 1, 0.5f);
        Host.Key("tab");
        Host.Key("6");
        Host.Frames(0.2f);
        Assert.Equal(TerrainType.cover, At(0, 0).terrain);
        Assert.Equal(UnitType.gunslinger, At(0, 1).unit.unitType);
        // Cliffs west, east and south-west with open ground north and south-east: no north-west corner.
        Assert.DoesNotContain("Corner2_NW", At(3, 3).myArt.name);
        string[] sections = MenuJobTests.DB.editorMap.Split('*');
        Assert.Equal('2', sections[0][0]);
        Assert.StartsWith("0|", sections[2]);
        Assert.Contains("0|1|0|1|100", sections[4]);
        Assert.Contains("6|0|1", sections[6]);
    }
}

/*
 * Each fact pushes one game rule to its edge through GameTest's commands. The rules covered are
 * squad size and toggling, saved progress after a result, action points and hit chance, the enemy
 * count, enemy-turn timers, enemy movement and the pause toggle. Some facts reach below the UI,
 * reading Enemy1's private enemiesInLevel object or setting points, levels and attack radius
 * directly. They do this to set up or observe states the screen does not show.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the features rest on, one test a path.
public class RuleTests : GameTest
{
    [Fact]
    public void SquadKeepsTheFirstRefusesAFourthTogglesAndConfirmGoesByLevel()
    {
        Scenes.Levels._currentLevel = 1;
        Load("CharacterSelectionScene");
        // Rogue arrives as a fourth pick and is refused; clicking Archer again takes it out, and
        // Mage moves up to the second slot.
        Run("click Knight", "click Archer", "click Mage", "click Rogue");
        Assert.Equal(new[] { "Knight", "Archer", "Mage" }, FeatureTests.ShownSlots());
        Run("click Archer");
        Assert.Equal(new[] { "Knight", "Mage" }, FeatureTests.ShownSlots());
        Run("click Confirm");
        // _currentLevel 1 makes Confirm load Level1 rather than the tutorial.
        Assert.Equal("Level1", Engine.SceneName);
    }

    [Fact]
    public void ProgressIsNeverLowered()
    {
        PlayerPrefs.SetInt("UnlockedLevel", 2);
        PlayerPrefs.SetInt("LastLevelStatus", 0);
        PlayerPrefs.SetInt("LastLevelNumber", 1);
        Load("AfterLevelScene");
        // A win on level 1 when UnlockedLevel is already 2 must leave it at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void ALostLevelUnlocksNothing()
    {
        PlayerPrefs.SetInt("LastLevelStatus", 1);
        PlayerPrefs.SetInt("LastLevelNumber", 1);
        Load("AfterLevelScene");
        Assert.NotNull(Find("Lost"));
        Assert.Null(Find("Victory"));
        Run("click BackToBase");
        EnterPortal();
        Assert.False(Get<Button>("Level1").interactable);
    }

    [Fact]
    public void HitChanceIsFullWithinMaxDistanceAndNothingHappensUnarmed()
    {
        StartLevel(0);
        // Clicking an enemy with no attack chosen deals no damage and spends no points.
        Run("click Knight(Clone)", "click Enemy1");
        Assert.Equal(100, Life("Enemy1"));
        Assert.Equal(3, Knight.points);
        // From (0, 0, 5) AttackB hits with full chance for 40, leaving 60, and together with the
        // move it uses all three points.
        Run("rightclick 0 5", "wait 1", "click AttackB1", "click Enemy1");
        Assert.Equal(60, Life("Enemy1"));
        Assert.Equal(0, Knight.points);
    }

    [Fact]
    public void OutOfRangeOrWithoutPointsTheCharacterStays()
    {
        StartLevel(0);
        // A target six units away is out of range, so the Knight stays at the origin with 3
        // points; with 0 points even the in-range (0, 0, 3) is refused.
        Run("click Knight(Clone)", "rightclick 0 6", "wait 1");
        Assert.Equal(Vector3.zero, Find("Knight(Clone)").transform.position);
        Assert.Equal(3, Knight.points);
        Knight.points = 0;
        Run("rightclick 0 3", "wait 1");
        Assert.Equal(Vector3.zero, Find("Knight(Clone)").transform.position);
        Assert.Equal(0, Knight.points);
    }

    [Fact]
    public void EnemyCountStopsAtZeroAndStartsAfreshWhenTheLevelLoads()
    {
        StartLevel(1);
        var count = Count();
        // Four decrements against three enemies must stop the count at 0, and loading the level
        // again must start it back at 3.
        for (var i = 0; i < 4; i++) count.DecrementEnemies();
        Assert.Equal(0, count.GetCurrentEnemiesInLevel());
        StartLevel(1);
        Assert.Equal(3, Count().GetCurrentEnemiesInLevel());
    }

    static EnemiesInLevel Count() => EnemyField<EnemiesInLevel>("Enemy1", "enemiesInLevel");

    static void KillEnemy2()
    {
        // Attacks Enemy2 until it is gone, giving up after five rounds so the loop is bounded.
        for (var hit = 0; hit < 5 && Find("Enemy2") != null; hit++) Run("click AttackA1", "click Enemy2");
        Assert.Null(Find("Enemy2"));
    }

    [Fact]
    public void EnemyTurnEndsWithoutWaitingForAGoneEnemy()
    {
        StartLevel(1);
        Run("click Knight(Clone)");
        KillEnemy2();
        // With Enemy2 destroyed, the enemy turn must still hand the turn back within 4.5 seconds.
        Run("click EndTurn", "wait 4.5");
        Assert.True(Get<Button>("EndTurn").interactable);
    }

    [Fact]
    public void AnEarlyEndedEnemyTurnsTimerLeavesTheNextOneRunning()
    {
        StartLevel(1, "Archer");
        // The first enemy turn is over by 6.5 s; 4 s into the second, EndTurn must still be
        // disabled, so no timer left from the first ended it early.
        Run("click EndTurn", "wait 6.5");
        Assert.True(Get<Button>("EndTurn").interactable);
        Run("click EndTurn", "wait 4");
        Assert.False(Get<Button>("EndTurn").interactable);
    }

    [Fact]
    public void ATimedOutEnemyTurnStopsAndLeavesTheNextOneRunning()
    {
        StartLevel(1, "Archer");
        Run("click EndTurn", "click Knight(Clone)");
        KillEnemy2();
        // After ten seconds the turn must be back even with Enemy2 gone mid-turn, and 3.5 s into
        // the next enemy turn it must still be running.
        Run("wait 10");
        Assert.True(Get<Button>("EndTurn").interactable);
        Run("click EndTurn", "wait 3.5");
        Assert.False(Get<Button>("EndTurn").interactable);
    }

    [Fact]
    public void AnEnemyOutOfAttackRangeWalksTowardTheHero()
    {
        StartLevel(0);
        // A radius of 5 leaves Enemy1, twelve units from the Knight, out of reach, so it must walk
        // until it is within 5 of him.
        Get<EnemyAttack>("Enemy1").attackRadius = 5;
        Run("click EndTurn", "wait 6");
        Assert.True(Vector3.Distance(Find("Enemy1").transform.position, Find("Knight(Clone)").transform.position) <= 5);
    }

    [Fact]
    public void SecondEscapeInALevelClosesThePauseMenu()
    {
        StartLevel(0);
        Run("key Escape");
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        // A second Escape in a level closes the menu and restores time instead of opening another.
        Run("key Escape");
        Assert.Null(Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
    }
}

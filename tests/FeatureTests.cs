/*
 * Each fact drives one scene through GameTest's helpers: Load builds a scene and runs one frame,
 * Run feeds text commands (clicks, set values, axis values, keys, waits), and Find and Get read
 * objects and components back by name. The assertions then check the loaded scene name,
 * PlayerPrefs keys, Time.timeScale, UI values and positions that those commands should have
 * produced. Several facts set static state before loading, such as Scenes.Levels._currentLevel or
 * a character's health. They do this because the GameTest constructor resets only PlayerPrefs,
 * Time.timeScale and the input axes.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test for each thing the game does.
public class FeatureTests : GameTest
{
    [Fact]
    public void PlayLoadsTheHub()
    {
        Load("MainMenuScene");
        Run("click Play");
        Assert.Equal("BaseScene", Engine.SceneName);
    }

    [Fact]
    public void LoadContinuesTheSavedGame()
    {
        // A saved UnlockedLevel of 1 must survive the Load button, so that Level1 is clickable
        // once the portal menu opens.
        PlayerPrefs.SetInt("UnlockedLevel", 1);
        Load("MainMenuScene");
        Run("click Load");
        Assert.Equal("BaseScene", Engine.SceneName);
        EnterPortal();
        Assert.True(Get<Button>("Level1").interactable);
    }

    [Fact]
    public void QuitEndsFromTheMainMenuAndThePauseMenu()
    {
        // Counts each time Application.quitting is raised; the finally removes the handler so the
        // static event does not keep it for later tests, even when a step throws.
        var quits = 0;
        Action count = () => quits++;
        Application.quitting += count;
        try
        {
            Load("MainMenuScene");
            Run("click Quit");
            Load("BaseScene");
            Run("key Escape", "click Quit");
        }
        finally { Application.quitting -= count; }
        // One quit from the main menu button and one from the pause menu opened with Escape make
        // two.
        Assert.Equal(2, quits);
    }

    [Fact]
    public void SettingsSetResolutionVolumeAndQuality()
    {
        Load("MainMenuScene");
        var resolutions = Screen.resolutions;
        var dropdown = Get<TMP_Dropdown>("Resolution");
        // Each option reads "width x height" in the order of Screen.resolutions, and the selected
        // index is where the current resolution sits in that array.
        Assert.Equal(resolutions.Select(r => r.width + " x " + r.height), dropdown.options);
        Assert.Equal(Array.IndexOf(resolutions, Screen.currentResolution), dropdown.value);
        Run("set Resolution 0", "set Volume -40", "set Quality 2");
        Assert.Equal(resolutions[0], Screen.currentResolution);
        // The slider value -40 is expected to reach the mixer as -80, while -12 below must arrive
        // unchanged.
        Assert.True(Scenes.Mixer.GetFloat("Volume", out var volume) && volume == -80);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Run("set Volume -12");
        Assert.True(Scenes.Mixer.GetFloat("Volume", out volume) && volume == -12);
    }

    [Fact]
    public void MouseTurnsCameraAndOrientationWithPitchClamped()
    {
        Load("BaseScene");
        Run("axis Mouse X 5", "wait 1", "axis Mouse X 0", "axis Mouse Y 100", "wait 1");
        var camera = Find("Camera").transform.rotation.eulerAngles;
        var orientation = Find("Orientation").transform.rotation.eulerAngles;
        // Five units of Mouse X held for one second must turn the yaw past 45 degrees; the later
        // Mouse Y of 100 pins the camera pitch at -90, while the orientation takes only the yaw
        // and stays level.
        Assert.True(camera.y > 45);
        Assert.Equal(camera.y, orientation.y);
        Assert.Equal(-90, camera.x);
        Assert.Equal(0, orientation.x);
    }

    [Fact]
    public void HeldAxesWalkAlongTheOrientation()
    {
        Load("BaseScene");
        // Turning for 1.8 s before walking leaves the orientation off the start axes, so the walk
        // must follow it: more than one unit travelled, in a direction within 0.01 of the
        // orientation's forward.
        Run("axis Mouse X 5", "wait 1.8", "axis Mouse X 0", "axis Vertical 1", "wait 0.5");
        var position = Find("Player").transform.position;
        Assert.True(position.magnitude > 1);
        Assert.True(Vector3.Distance(position.normalized, Find("Orientation").transform.forward) < 0.01f);
    }

    [Fact]
    public void EscapePausesAndHomeReturnsToTheMainMenu()
    {
        Load("BaseScene");
        Run("key Escape");
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Run("click Resume");
        Assert.Null(Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        // Home must also put Time.timeScale back to 1, since the pause had set it to 0.
        Run("key Escape", "click Home");
        Assert.Equal("MainMenuScene", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TouchingThePortalOpensTheLevelMenu()
    {
        Load("BaseScene");
        Assert.Null(Find("Levels"));
        EnterPortal();
        Assert.NotNull(Find("Levels"));
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void OnlyUnlockedLevelsCanBeChosen()
    {
        Load("BaseScene");
        EnterPortal();
        Assert.True(Get<Button>("Tutorial").interactable);
        Assert.False(Get<Button>("Level1").interactable);
        // With no saved progress Level1 is locked, so clicking it must leave the hub loaded.
        Run("click Level1");
        Assert.Equal("BaseScene", Engine.SceneName);
        // Setting _currentLevel to 1 first lets the last assertion prove that choosing Tutorial
        // writes 0 back.
        Scenes.Levels._currentLevel = 1;
        Run("click Tutorial");
        Assert.Equal("CharacterSelectionScene", Engine.SceneName);
        Assert.Equal(0, Scenes.Levels._currentLevel);
    }

    [Fact]
    public void SquadShowsInTheSlotsAndConfirmLoadsTheTutorial()
    {
        Scenes.Levels._currentLevel = 0;
        Load("CharacterSelectionScene");
        Run("click Archer");
        Assert.Equal(new[] { "Knight", "Archer" }, ShownSlots());
        // Stopping time first checks that Confirm restarts it; the scene name keeps the spelling
        // Tuturial.
        Time.timeScale = 0;
        Run("click Confirm");
        Assert.Equal("Tuturial", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "Knight", "Archer" }, Scenes.Selection.selectedCharacters.Select(c => c.name));
    }

    /// <summary>
    /// Sprite names of the enabled slot images in Slot1 to Slot3 order; disabled slots are left
    /// out, so an empty squad gives an empty array.
    /// </summary>
    internal static string[] ShownSlots() =>
        new[] { "Slot1", "Slot2", "Slot3" }.Select(Get<Image>).Where(i => i.enabled).Select(i => i.sprite.name).ToArray();

    [Fact]
    public void LevelStartSpawnsAndShowsTheSquad()
    {
        // The second character's health is lowered to 10 beforehand, yet Health2 must read 100
        // once the level starts.
        Scenes.Characters[1].health = 10;
        StartLevel(0, "Archer");
        Assert.Equal(Find("Spawn2").transform.position, Find("Archer(Clone)").transform.position);
        Assert.Equal("Archer", Get<Image>("Portrait2").sprite.name);
        Assert.Equal(100, Get<Slider>("Health2").value);
        Assert.Equal(3, Get<Slider>("Points2").value);
        Assert.Equal("Arrow", Get<Image>("AttackA2").sprite.name);
        // With two heroes picked, the third portrait and attack images stay hidden.
        Assert.False(Get<Image>("Portrait3").enabled);
        Assert.False(Get<Image>("AttackB3").enabled);
    }

    [Fact]
    public void SelectingACharacterDrawsItsRangeAndShowsItsAttacks()
    {
        StartLevel(0, "Archer");
        // Selecting the Archer after the Knight must turn off the Knight's range circle and fill
        // the attack bar with the Archer's attacks only: AttackA1 shows Arrow and AttackA2 is
        // hidden.
        Run("click Knight(Clone)", "click Archer(Clone)");
        Assert.False(Get<LineRenderer>("Knight(Clone)").enabled);
        var circle = Get<LineRenderer>("Archer(Clone)");
        Assert.True(circle.enabled);
        Assert.Equal(101, circle.positionCount);
        Assert.Equal(new Vector3(3, 0, 5), circle.GetPosition(0));
        Assert.Equal("Arrow", Get<Image>("AttackA1").sprite.name);
        Assert.False(Get<Image>("AttackA2").enabled);
    }

    [Fact]
    public void RightClickInRangeWalksThereForOnePoint()
    {
        StartLevel(0);
        // The Knight starts at the origin, so the move to (0, 0, 3) covers three units and costs
        // one action point, leaving 2 of 3.
        Run("click Knight(Clone)", "rightclick 0 3", "wait 1");
        Assert.Equal(new Vector3(0, 0, 3), Find("Knight(Clone)").transform.position);
        Assert.Equal(2, Knight.points);
    }

    [Fact]
    public void ArmedAttackDealsDamageTimesHitChanceForTwoPoints()
    {
        StartLevel(0);
        Run("click Knight(Clone)", "click AttackA1", "click Enemy1");
        // The expected life is 100 - 60 × 8 / 12 = 60, because 60 damage scaled by a hit chance of
        // 8/12 takes 40; it is compared to three decimals, and the attack uses two of the three
        // points.
        Assert.Equal(100 - 60 * 8f / 12, Life("Enemy1"), 3);
        Assert.Equal(1, Knight.points);
    }

    [Fact]
    public void KillingTheLastEnemyWins()
    {
        StartLevel(0);
        // Walking to (0, 0, 5) first and attacking twice must end the level as a win;
        // LastLevelStatus 0 marks it, and the -1 default makes a missing key fail.
        Run("click Knight(Clone)", "rightclick 0 5", "wait 1");
        Run("click AttackA1", "click Enemy1", "click AttackA1", "click Enemy1");
        Assert.Equal("AfterLevelScene", Engine.SceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("LastLevelStatus", -1));
    }

    [Fact]
    public void EnemyTurnWandersAttacksAndGivesTheTurnBack()
    {
        StartLevel(0);
        // Ending the turn disables EndTurn until the enemy turn is over; after four seconds the
        // Knight must have lost 30 health and got all 3 points back, and Enemy1 must have left its
        // start at (0, 0, 12).
        Run("click Knight(Clone)", "rightclick 1 0", "click EndTurn");
        Assert.False(Get<Button>("EndTurn").interactable);
        Run("wait 4");
        Assert.True(Get<Button>("EndTurn").interactable);
        Assert.Equal(70, Knight.health);
        Assert.Equal(3, Knight.points);
        Assert.NotEqual(new Vector3(0, 0, 12), Find("Enemy1").transform.position);
    }

    [Fact]
    public void LosingTheWholeSquadLoadsTheLostResult()
    {
        StartLevel(0);
        // Four rounds of ending the turn without acting must lose the level; the loss writes 1 to
        // LastLevelStatus.
        for (var turn = 0; turn < 4; turn++) Run("click EndTurn", "wait 4");
        Assert.Equal("AfterLevelScene", Engine.SceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("LastLevelStatus"));
    }

    [Fact]
    public void VictoryUnlocksTheNextLevelAndBackToBaseShowsIt()
    {
        // A won level 1, loaded straight into the result scene, must show Victory, hide Lost and
        // unlock Level1 in the hub.
        PlayerPrefs.SetInt("LastLevelStatus", 0);
        PlayerPrefs.SetInt("LastLevelNumber", 1);
        Load("AfterLevelScene");
        Assert.NotNull(Find("Victory"));
        Assert.Null(Find("Lost"));
        Run("click BackToBase");
        Assert.Equal("BaseScene", Engine.SceneName);
        EnterPortal();
        Assert.True(Get<Button>("Level1").interactable);
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOnceChosen()
    {
        Load("DropdownSample");
        // Submitting before both dropdowns have a value shows the error; with values 1 and 2 the
        // text lists both.
        Run("click Submit");
        Assert.Equal("Error: Please make a selection", Get<TextMeshProUGUI>("Result").text);
        Run("set Dropdown 1", "set Placeholder 2", "click Submit");
        Assert.Equal("Selected values:\n1 - 2", Get<TextMeshProUGUI>("Result").text);
    }
}

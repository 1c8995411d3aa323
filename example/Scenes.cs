// The host's part: Unity would load these scenes from scene files; here each one is built in code on
// the stand-in in stubs/, with the objects and serialized fields that src/ expects.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each builder runs while Engine is building a scene, so every field set here is in place before
/// any Awake or OnEnable.
/// </summary>
public static class Scenes
{
    // Assets are made once and shared by every scene, as Unity keeps an asset that the next scene still uses.
    public static readonly LevelsStats Levels = ScriptableObject.CreateInstance<LevelsStats>();
    public static readonly CharacterSelectionData Selection = ScriptableObject.CreateInstance<CharacterSelectionData>();
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };
    /// <summary>
    /// Set fills the EnemyStats fields by name; every enemy in every level shares this one asset,
    /// with maxLife 100 and damage 30.
    /// </summary>
    static readonly EnemyStats Enemy = Set(ScriptableObject.CreateInstance<EnemyStats>(), ("maxLife", 100f), ("damage", 30f));
    /// <summary>
    /// Each entry builds its prefab once for the whole run, and this order is the order of the
    /// selection buttons.
    /// </summary>
    public static readonly CharacterData[] Characters =
    {
        Character("Knight", "Slash", 60, "Bash", 40),
        Character("Archer", "Arrow", 50, "Volley", 30),
        Character("Mage", "Fireball", 70, "Frost", 40),
        Character("Rogue", "Stab", 55, "Poison", 35),
    };

    public static void Register()
    {
        // Loading a name not registered here prints an error and leaves the current scene in
        // place.
        Engine.Register("MainMenuScene", MainMenuScene);
        Engine.Register("BaseScene", BaseScene);
        Engine.Register("CharacterSelectionScene", CharacterSelectionScene);
        Engine.Register("Tuturial", () => Level(new Vector3(0, 0, 12)));
        Engine.Register("Level1", () => Level(new Vector3(-6, 0, 12), new Vector3(0, 0, 14), new Vector3(6, 0, 12)));
        Engine.Register("AfterLevelScene", AfterLevelScene);
        Engine.Register("DropdownSample", DropdownSample);
    }

    // Sets serialized fields as Unity's serializer does: by name, private or public.
    public static T Set<T>(T target, params (string field, object value)[] values)
    {
        // GetField doesn't return a base class's private fields, so the loop climbs BaseType until
        // some type declares the field; past object it throws, naming the target's own type. A
        // value of the wrong type makes SetValue throw.
        foreach (var (field, value) in values)
        {
            var type = target.GetType();
            FieldInfo info;
            while ((info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null)
                type = type.BaseType ?? throw new ArgumentException($"{target.GetType().Name} has no field {field}");
            info.SetValue(target, value);
        }
        return target;
    }

    /// <summary>
    /// Builds a character and its prefab; the prefab's MouseMovement points back at this data, and
    /// Instantiate copies that reference, so spawned copies share this asset.
    /// </summary>
    static CharacterData Character(string name, string attack1, float damage1, string attack2, float damage2)
    {
        var data = ScriptableObject.CreateInstance<CharacterData>();
        data.name = name;
        // Sprites take their character's or attack's name, so Show prints them as, say,
        // sprite=Knight.
        data.characterSprite = new Sprite { name = name };
        data.attack1 = Attack(attack1, damage1);
        data.attack2 = Attack(attack2, damage2);
        data.health = data.maxHealth = 100;
        data.maxDistance = 8;
        // Engine.Prefab keeps the object out of the scene, so its components get no Awake, Start
        // or Update, and Find can't reach it.
        data.characterPrefab = Engine.Prefab(name);
        data.characterPrefab.tag = "hero";
        data.characterPrefab.AddComponent<Collider>();
        data.characterPrefab.AddComponent<NavMeshAgent>();
        data.characterPrefab.AddComponent<Animator>();
        data.characterPrefab.AddComponent<LineRenderer>();
        Set(data.characterPrefab.AddComponent<MouseMovement>(), ("characterData", data));
        return data;
    }

    static AttacksStats Attack(string name, float damage)
    {
        var attack = ScriptableObject.CreateInstance<AttacksStats>();
        attack.name = name;
        attack.attackSprite = new Sprite { name = name };
        attack.attackDamage = damage;
        return attack;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var gameObject = new GameObject(name);
        // The parent is set first because the position setter stores the value relative to the
        // parent: a child placed at (0, 0, 6) under a parent at (0, 0, 6) keeps a local offset of
        // zero.
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        return gameObject;
    }

    static Button Button(string name, Action onClick = null, Transform parent = null)
    {
        var gameObject = Make(name, parent);
        // The Image matters: Click skips a button whose Image is disabled, and the levels' attack
        // slots use this Image.
        gameObject.AddComponent<Image>();
        var button = gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static TMP_Dropdown Dropdown(string name, params string[] options)
    {
        var dropdown = Make(name).AddComponent<TMP_Dropdown>();
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    /// <summary>
    /// Always builds three, in order, with indexes 1 to 3, which the callers use in names such as
    /// Slot1.
    /// </summary>
    static T[] Slots<T>(Func<int, T> make) => new[] { make(1), make(2), make(3) };

    static void MainMenuScene()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.audioMixer = Mixer;
        menu.resolutionDropdown = Dropdown("Resolution");
        menu.resolutionDropdown.onValueChanged.AddListener(menu.SetResolution);
        Button("Play", menu.PlayButton);
        Button("Load", menu.LoadButton);
        Button("Quit", menu.QuitButton);
        Make("Volume").AddComponent<Slider>().onValueChanged.AddListener(menu.SetVolume);
        Dropdown("Quality", "Low", "Medium", "High").onValueChanged.AddListener(menu.SetQuality);
    }

    static GameObject PauseMenu()
    {
        var menu = Make("PauseMenu");
        var pause = menu.AddComponent<PauseMenu>();
        // Resume also hides the menu object after the component's own handler runs.
        Button("Resume", () => { pause.ResumeButton(); menu.SetActive(false); }, menu.transform);
        Button("Home", pause.HomeButton, menu.transform);
        Button("Quit", pause.QuitButton, menu.transform);
        // The menu is hidden before the load wakes the scene, and that wake skips inactive
        // objects. PauseMenu therefore gets Awake only when SetActive(true) wakes its tree, and
        // until then Find can't reach its buttons.
        menu.SetActive(false);
        return menu;
    }

    static void BaseScene()
    {
        var player = Make("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<CharacterController>();
        // Orientation and CameraHolder are children of Player, so they follow it; PlayerMovement
        // and PlayerCamera share the one Orientation.
        var orientation = Make("Orientation", player.transform).transform;
        var holder = Make("CameraHolder", player.transform);
        Set(player.AddComponent<PlayerMovement>(), ("moveSpeed", 20f), ("orientation", orientation), ("pauseMenu", PauseMenu()));
        var camera = Make("Camera");
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<PlayerCamera>(), ("sensX", 10f), ("sensY", 10f), ("cameraPosition", holder), ("orientation", orientation));

        var levels = Make("Levels");
        var panel = Make("Panel", levels.transform);
        // The level buttons are children of the Panel that is handed over as levelButtons, so
        // hiding the Panel puts both buttons out of Find's reach.
        var load = Set(levels.AddComponent<LoadLevel>(), ("levelButtons", panel), ("levelsStats", Levels));
        Button("Tutorial", load.LoadSelectCaracterByTutorial, panel.transform);
        Button("Level1", load.LoadSelectCaracterByLevel1, panel.transform);

        var portal = Make("Portal", null, new Vector3(0, 0, 6));
        portal.AddComponent<Collider>();
        Set(portal.AddComponent<MainScript>(), ("levelsCanvas", levels));
    }

    static void CharacterSelectionScene()
    {
        // Buttons are named after Characters, in order. Selection is the same asset the level
        // scenes get, and Levels the one BaseScene gets, so both outlast this scene.
        Set(Make("Selection").AddComponent<CharacterSelectionManager>(),
            ("characterButtons", Characters.Select(c => Button(c.name)).ToArray()),
            ("selectedSlots", Slots(i => Make("Slot" + i).AddComponent<Image>())),
            ("confirmButton", Button("Confirm")),
            ("characterDatas", Characters),
            ("characterSelectionData", Selection),
            ("levelStats", Levels));
    }

    // Each level's EnemiesInLevel is made with its scene, so its count starts afresh each time it loads.
    static void Level(params Vector3[] enemies)
    {
        Make("Camera", null, new Vector3(0, 20, 0)).AddComponent<Camera>();
        // There are three of each, one per slot; the spawn points lie on x at 0, 3 and 6, from 3 *
        // (i - 1) for i = 1 to 3.
        Set(Make("Squad").AddComponent<DisplaySelectedCharacters>(),
            ("characterDisplaySlots", Slots(i => Make("Portrait" + i).AddComponent<Image>())),
            ("healthBar", Slots(i => Bar<HealthBarScript>("Health" + i))),
            ("points", Slots(i => Bar<PointsScript>("Points" + i))),
            ("attackDisplaySlots1", Slots(i => Button("AttackA" + i).GetComponent<Image>())),
            ("attackDisplaySlots2", Slots(i => Button("AttackB" + i).GetComponent<Image>())),
            ("characterSelectionData", Selection),
            ("spawnPoints", Slots(i => Make("Spawn" + i, null, new Vector3(3 * (i - 1), 0, 0)).transform)),
            ("animatorController", new RuntimeAnimatorController()));
        Make("SelectionManager").AddComponent<SelectionManager>();
        Set(Make("TurnManager").AddComponent<TurnManager>(), ("endTurnButton", Button("EndTurn")));
        // Holds the enemy count, 3 in Level1 and 1 in the tutorial, and every enemy of this level
        // shares it.
        var count = Set(ScriptableObject.CreateInstance<EnemiesInLevel>(), ("enemiesInLevel", enemies.Length));
        for (var i = 0; i < enemies.Length; i++)
        {
            var enemy = Make("Enemy" + (i + 1), null, enemies[i]);
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<Collider>();
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<EnemyMovement>();
            enemy.AddComponent<EnemyAttack>();
            Set(enemy.AddComponent<EnemyScript>(), ("enemyStat", Enemy), ("enemiesInLevel", count));
        }
        Set(Make("PauseCall").AddComponent<PauseMenuCall>(), ("pauseMenu", PauseMenu()));
    }

    static T Bar<T>(string name) where T : Component, new()
    {
        var bar = Make(name);
        // The slider sits on the bar's own object, so set and show reach it by the bar's name,
        // such as Health1.
        return Set(bar.AddComponent<T>(), ("slider", bar.AddComponent<Slider>()));
    }

    static void AfterLevelScene()
    {
        var after = Set(Make("After").AddComponent<AfterLevelScene>(), ("victoryPanel", Make("Victory")), ("lostPanel", Make("Lost")));
        Button("BackToBase", after.BackToBaseButton);
    }

    static void DropdownSample()
    {
        var placeholder = Dropdown("Placeholder", "Red", "Green", "Blue");
        // -1 matches none of Red, Green and Blue, so this dropdown starts with no option chosen.
        placeholder.value = -1;
        var sample = Set(Make("Sample").AddComponent<DropdownSample>(),
            ("text", Make("Result").AddComponent<TextMeshProUGUI>()),
            ("dropdownWithoutPlaceholder", Dropdown("Dropdown", "One", "Two", "Three")),
            ("dropdownWithPlaceholder", placeholder));
        Button("Submit", sample.OnButtonClick);
    }
}

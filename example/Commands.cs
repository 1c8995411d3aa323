// The host's part: typed input, one command a line, routed to the scene as Unity routes mouse, keys and UI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    // Each command runs at least one frame; a bad command says so and the game goes on.
    public static void Run(string line)
    {
        // Runs of spaces count as one separator; a blank line returns here, before any frame runs.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Names may hold spaces: for "set Music Volume 0.5", rest is "Music Volume 0.5",
        // allButLast is "Music Volume" and the number is the last word.
        var rest = string.Join(' ', words.Skip(1));
        var allButLast = string.Join(' ', words.Skip(1).SkipLast(1));
        var frames = 1;
        try
        {
            switch (words[0])
            {
                case "click": Click(Find(rest)); break;
                case "set": SetValue(Find(allButLast), Number(words[^1])); break;
                // This takes two frames: GetKeyDown sees the press in the first, and
                // Input.NextFrame turns it into a release that GetKeyUp sees in the second.
                case "key": Input.PressKey(Enum.Parse<KeyCode>(rest)); frames = 2; break;
                case "axis": Input.SetAxis(allButLast, Number(words[^1])); break;
                // Fewer than two coordinates throws IndexOutOfRangeException, which is reported as
                // a bad command.
                case "rightclick": Input.PressMouseButton(1, new Vector3(Number(words[1]), Number(words[2]), 0)); break;
                // Seconds become 0.02-second frames, so "wait 0.5" runs 25 frames; zero or a
                // negative number still runs 1.
                case "wait": frames = Math.Max(1, (int)Math.Round(Number(rest) / 0.02f)); break;
                case "show": Show(); break;
                default: throw new ArgumentException($"unknown command '{words[0]}'");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Parse, lookup and missing-word errors land here; other exceptions, such as ones from
            // a button's listeners, go to standard error, and either way the frames below still
            // run.
            Console.WriteLine("bad command: " + e.Message);
        }
        catch (Exception fault)
        {
            Console.Error.WriteLine($"{fault.GetType().Name}: {fault.Message}");
        }
        for (var i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on every locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only active objects are searched, so inactive menus and prefabs aren't found; with duplicate
    /// names, the first in scene order wins.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException($"no active object named '{name}'");

    static void Click(GameObject target)
    {
        var button = target.GetComponent<Button>();
        var image = target.GetComponent<Image>();
        // The button is invoked only while it is interactable and its Image, if any, is enabled;
        // otherwise OnMouseDown is sent to each component on the object.
        if (button != null && button.interactable && (image == null || image.enabled)) button.onClick.Invoke();
        else target.SendMessage("OnMouseDown");
    }

    static void SetValue(GameObject target, float value)
    {
        // A dropdown index is truncated, so "set Quality 1.9" selects 1.
        if (target.GetComponent<Slider>() is Slider slider) slider.value = value;
        else if (target.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = (int)value;
        else throw new ArgumentException($"'{target.name}' has no slider or dropdown");
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.SceneName);
        foreach (var o in Engine.Objects)
        {
            var parts = new List<string> { o.name, o.transform.position.ToString() };
            if (o.GetComponent<Image>() is Image image) parts.Add(!image.enabled ? "hidden" : image.sprite != null ? "sprite=" + image.sprite.name : "shown");
            if (o.GetComponent<Slider>() is Slider slider) parts.Add("value=" + slider.value.ToString(CultureInfo.InvariantCulture));
            if (o.GetComponent<Button>() is Button button) parts.Add("interactable=" + button.interactable);
            if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) parts.Add($"text=\"{text.text}\"");
            if (o.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
                parts.Add($"options=[{string.Join(", ", dropdown.options)}] value={dropdown.value}");
            Console.WriteLine("  " + string.Join(' ', parts));
        }
    }
}

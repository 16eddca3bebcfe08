// Unity's part of the host: loads scene 0, runs frames, and turns each typed command into a tap on a button.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 1f / 60;
    // The game time after each tap: enough for the clips to end and the scale to settle.
    const float TapTime = 1.5f;

    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
        }
        Quit();
    }

    public static void Start()
    {
        Engine.BuildScene = Scenes.Build;
        Engine.Roots.Clear();
        SceneManager.LoadScene(0);
        Wait(FrameTime * 2);
        Print();
        Wait(TapTime);
        Print();
    }

    public static void Quit() => Engine.SendToAll("OnApplicationQuit");

    // "Wait N" lets N seconds pass, "Pause" sends the app to the background and back; anything else taps that button.
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "Wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
        }
        else if (line.Trim() == "Pause")
        {
            Engine.SendToAll("OnApplicationPause", true);
            Engine.SendToAll("OnApplicationPause", false);
        }
        else if (words.Length > 0)
        {
            Tap(string.Join(' ', words));
        }
        Print();
    }

    // What the tap lands on is decided at the press; the click comes on release, after a frame with the screen pressed.
    static void Tap(string label)
    {
        var button = Buttons().FirstOrDefault(pair => pair.label == label).button;
        if (button == null)
        {
            Console.WriteLine("The tap lands on no button named " + label);
        }
        Input.anyKey = true;
        Engine.Frame(FrameTime);
        Input.anyKey = false;
        button?.Click();
        Wait(TapTime);
    }

    static void Wait(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
        {
            Engine.Frame(FrameTime);
        }
    }

    // The buttons that can be clicked: shown, and on every covering panel that is shown. Same labels are numbered.
    static List<(string label, Button button)> Buttons()
    {
        var shown = Engine.Objects(true).Select(obj => obj.GetComponent<Button>()).Where(button => button != null).ToList();
        var covers = Scenes.Covers.Where(cover => cover.activeInHierarchy).ToList();
        return shown.Where(button => covers.All(cover => Inside(button.transform, cover.transform)))
            .Select(button =>
            {
                var same = shown.Where(other => other.Label == button.Label).ToList();
                return (same.Count > 1 ? button.Label + " " + same.IndexOf(button) : button.Label, button);
            }).ToList();
    }

    static bool Inside(Transform transform, Transform panel) => transform != null && (transform == panel || Inside(transform.parent, panel));

    static void Print()
    {
        Console.WriteLine("----------");
        foreach (var root in Engine.Roots.ToList())
        {
            Print(root, 0);
        }
        Console.WriteLine("Buttons: " + string.Join(", ", Buttons().Select(pair => pair.label)));
    }

    static void Print(GameObject obj, int depth)
    {
        if (!obj.activeSelf)
        {
            return;
        }
        if (obj.GetComponent<Button>() == null)
        {
            string line = new string(' ', depth * 2) + obj.name;
            var text = obj.GetComponent<Text>();
            var image = obj.GetComponent<Image>();
            if (text != null)
            {
                line += ": \"" + text.text?.Replace("\n", "\\n") + "\"";
            }
            if (image?.sprite != null)
            {
                line += " [" + image.sprite.name + "]";
            }
            Console.WriteLine(line);
        }
        foreach (Transform child in obj.transform)
        {
            Print(child.gameObject, depth + 1);
        }
    }
}

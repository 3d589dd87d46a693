// The host: stands in for the Unity player. It registers the scene builders, loads the first scene, and turns
// typed commands into frames of input: tap, drag, key escape, wait, look and quit.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Starts a fresh game: Main's scene (index 0), or the named scene as if opened directly; then one frame.
    /// </summary>
    public static void Start(string scene, string device)
    {
        Scenes.Register();
        World.Reset();
        Main.main = null;
        Main.isLoadedFromScene = false;
        FoodConfigurator.SetFoodSubset(0);
        FlashSoundEventHandler.curHandler = null;
        CrossPromotionSettings.isActive = false;
        SystemInfo.deviceModel = device;
        if (scene == null)
        {
            Application.LoadLevelAdditive(0);
        }
        else
        {
            Application.LoadLevelAdditive(scene);
        }
        World.Step();
    }

    /// <summary>
    /// Runs one typed command; false on quit.
    /// </summary>
    public static bool Command(string line)
    {
        List<string> words = new List<string>();
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
        {
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
        }
        if (words.Count == 0)
        {
            return true;
        }
        switch (words[0] + " " + words.Count)
        {
            case "tap 2":
                Vector2 point;
                if (ScreenPoint(words[1], out point))
                {
                    Frame(TouchPhase.Began, point);
                    Frame(TouchPhase.Ended, point);
                }
                break;
            case "drag 3":
                Vector2 from, to;
                if (ScreenPoint(words[1], out from) && ScreenPoint(words[2], out to))
                {
                    Frame(TouchPhase.Began, from);
                    for (int i = 1; i <= 10; i++)
                    {
                        Frame(TouchPhase.Moved, Vector3.Lerp(from, to, i / 10f));
                    }
                    Frame(TouchPhase.Ended, to);
                }
                break;
            case "key 2":
                if (words[1] == "escape")
                {
                    Input.SetKey(KeyCode.Escape);
                    World.Step();
                }
                break;
            case "wait 2":
                for (int i = (int)Math.Round(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * 30); i > 0; i--)
                {
                    World.Step();
                }
                break;
            case "look 1":
                Look();
                break;
            case "quit 1":
                return false;
            default:
                Console.WriteLine("commands: tap NAME, drag NAME NAME, key escape, wait SECONDS, look, quit");
                break;
        }
        return true;
    }

    private static void Frame(TouchPhase phase, Vector2 point)
    {
        Input.SetTouch(phase, point);
        World.Step();
    }

    /// <summary>
    /// Where an object shows on screen: its collider's centre, or its position.
    /// </summary>
    private static bool ScreenPoint(string name, out Vector2 point)
    {
        GameObject go = GameObject.Find(name);
        point = new Vector2();
        if (go == null)
        {
            Console.WriteLine("nothing named " + name);
            return false;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        point = Camera.mainCamera.WorldToScreenPoint(go.transform.position + (box == null ? Vector3.zero : box.center));
        return true;
    }

    /// <summary>
    /// Prints each active object on screen that has a clip or a collider.
    /// </summary>
    private static void Look()
    {
        foreach (GameObject go in World.objects)
        {
            FlashMovieClip clip = go.GetComponent<FlashMovieClip>();
            if (!go.activeInHierarchy || (clip == null && go.GetComponent<Collider>() == null))
            {
                continue;
            }
            Vector3 p = Camera.mainCamera.WorldToScreenPoint(go.transform.position);
            if (p.x < 0 || p.y < 0 || p.x > Camera.mainCamera.pixelWidth || p.y > Camera.mainCamera.pixelHeight)
            {
                continue;
            }
            string shown = clip == null ? string.Empty : " " + (clip.label == string.Empty ? "frame" : clip.label) + " " + (int)clip.curFrame + (clip.isPlaying ? " playing" : string.Empty);
            Console.WriteLine(go.name + shown + " at " + (int)p.x + "," + (int)p.y);
        }
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host, with nothing stored, and reads what it prints.</summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest() => PlayerPrefs.DeleteAll();

    protected string Start(params string[] commands) => StartAt(1920, 1080, commands);

    protected string StartAt(int width, int height, params string[] commands)
    {
        Console.SetOut(output);
        Program.Start(width, height);
        return Do(commands);
    }

    /// <summary>Runs the commands and returns what was printed since the last call.</summary>
    protected string Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>A tap at a world point, at 1920 x 1080 (orthographic size 5: 108 pixels a unit).</summary>
    protected static string Tap(float x, float y) => "tap " + (960 + 108 * x) + " " + (540 + 108 * y);

    /// <summary>A tap on difference i of the example's levels, in the left picture or on its copy in the right one.</summary>
    protected static string TapCircle(int i, bool copy = false) => Tap(-7.5f + 1.5f * i + (copy ? 8.7f : 0), 2 - i);

    protected static string Miss => Tap(-6, -2.5f);

    /// <summary>The picture home shows for the selected level.</summary>
    protected static string Preview => Find<Home>().imageOfCurrentLevel.GetComponent<Image>().sprite.name;

    /// <summary>For each level button, whether its tick (passed) is on.</summary>
    protected static bool[] Ticks => Find<Home>().levelsList.Select(b => b.GetComponentInChildren<TextMesh>().GetComponent<Image>().enabled).ToArray();

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) =>
        Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
}

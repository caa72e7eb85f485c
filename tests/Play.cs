using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the scene the example builds and drives it with the same typed commands.</summary>
static class Play
{
    public const string SaveDir = "/sdcard/com.Lanrinor.FlyBattle";
    public static readonly List<string> Errors = new List<string>();

    static Play()
    {
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) Errors.Add(text);
        };
    }

    /// <summary>A new start of the game; fresh clears the save folder first.</summary>
    public static void Start(bool fresh, bool allowStorage = true)
    {
        Host.Unload();
        Errors.Clear();
        if (fresh && Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        Scene.Build();
        Run("wait 1.2");
        if (allowStorage) Run("click ok", "wait 3");
    }

    /// <summary>A first start that creates a pilot called Ivan and closes the daily reward.</summary>
    public static void StartWithPilot()
    {
        Start(true);
        Run("type NameField Ivan", "click Create", "wait 1");
        Object.FindObjectOfType<DailyReward>().gameObject.SetActive(false);
    }

    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines) Commands.Run(line, output);
        return output.ToString();
    }

    public static bool Active(string name) { return Object.FindObjectsOfType<Transform>().Any(t => t.name == name); }

    public static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    public static string Text(string name) { return Find<UnityEngine.UI.Text>(name).text; }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the scene the example builds and drives it with the same typed commands.</summary>
static class Play
{
    public const string SaveDir = "/sdcard/com.Lanrinor.FlyBattle";
    public static readonly List<string> Errors = new List<string>(), Log = new List<string>();

    static Play()
    {
        // The texts the tests read are the English ones, whatever the machine's language.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Application.logMessageReceived += (text, stack, type) =>
        {
            Log.Add(text);
            if (type == LogType.Exception || type == LogType.Error) Errors.Add(text);
        };
    }

    /// <summary>A new start of the game; fresh clears the save folder first.</summary>
    public static void Start(bool fresh, bool allowStorage = true)
    {
        Host.Unload();
        Errors.Clear();
        Log.Clear();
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

    /// <summary>Plays until an enemy has reached its point (the path point is kept busy).</summary>
    public static Enemy EnemyOnPosition()
    {
        Find<Point_Controller>("PathPoint").status = true;
        for (int i = 0; i < 30 * 60; i++)
        {
            Enemy e = Object.FindObjectsOfType<Enemy>().FirstOrDefault(x => x.onPosition && !x.destroyed);
            if (e != null) return e;
            Host.Frame(Commands.FrameTime);
        }
        throw new System.Exception("no enemy reached its point");
    }

    /// <summary>Turns the gun onto a world point with the sticks, one frame each way.</summary>
    public static void AimAt(Vector3 target)
    {
        Transform gun = Find<Transform>("Gun"), weapon = Find<Transform>("Weapon");
        Vector3 d = (target - gun.position).normalized;
        float pitch = System.MathF.Asin(d.y) * Mathf.Rad2Deg, yaw = Mathf.Atan2(-d.x, -d.z) * Mathf.Rad2Deg;
        string dp = Mathf.DeltaAngle(weapon.localEulerAngles.x, pitch).ToString(System.Globalization.CultureInfo.InvariantCulture);
        string dy = Mathf.DeltaAngle(gun.localEulerAngles.y, yaw).ToString(System.Globalization.CultureInfo.InvariantCulture);
        Run("axis Vertical " + dp, "axis Vertical 0", "axis Horizontal " + dy, "axis Horizontal 0");
    }

    public static T Field<T>(object target, string name)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new System.ArgumentException(name);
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

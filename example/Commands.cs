// The host's input: typed commands that press buttons, type, hold sticks, touch, drag cards,
// let time pass and print the texts on screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Commands
{
    public const float FrameTime = 1f / 30f;

    /// <summary>Runs one command line; false once the player quits.</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            if (!Dispatch(words, output)) return words[0] != "quit";
        }
        catch (Exception e)
        {
            // As Unity's event system does, a handler's exception is logged and the game goes on.
            Debug.LogException(e);
        }
        Host.Frame(FrameTime);
        return true;
    }

    /// <summary>Carries out a command; false when no frame follows it.</summary>
    static bool Dispatch(string[] words, TextWriter output)
    {
        switch (words[0])
        {
            case "click": Click(string.Join(" ", words.Skip(1)), output); break;
            case "type":
                InputField field = Find<InputField>(words[1], output);
                if (field != null) field.text = string.Join(" ", words.Skip(2));
                break;
            case "axis": CrossPlatformInputManager.SetAxisValue(words[1], Number(words[2])); break;
            case "touch":
                Input.touches = words.Length < 5 ? new Touch[0] : new[] { new Touch { position = new Vector2(Number(words[1]), Number(words[2])), deltaPosition = new Vector2(Number(words[3]), Number(words[4])) } };
                break;
            case "drag":
                Draggable card = Find<Draggable>(words[1], output);
                DropZone zone = Find<DropZone>(words[2], output);
                if (card != null && zone != null) Drag(card, zone);
                break;
            case "wait": Wait(Number(words[1])); return false;
            case "show":
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) output.WriteLine(t.name + ": " + t.text);
                return false;
            case "quit": return false;
            default: output.WriteLine("Unknown command: " + words[0]); return false;
        }
        return true;
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Host.Frame(FrameTime);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Finds an active object by name; a button also answers to its label.</summary>
    static T Find<T>(string name, TextWriter output) where T : Component
    {
        T found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        if (found == null && typeof(T) == typeof(Button))
            found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.GetComponentInChildren<Text>() is Text t && t.text == name);
        if (found == null && typeof(T) != typeof(Button) && typeof(T) != typeof(Toggle)) output.WriteLine("Nothing called " + name);
        return found;
    }

    static void Click(string name, TextWriter output)
    {
        Button button = Find<Button>(name, output);
        Toggle toggle = Find<Toggle>(name, output);
        if (button != null && button.interactable) button.onClick.Invoke();
        else if (toggle != null && toggle.interactable)
        {
            toggle.isOn = true;
            Scene.toggleActions[toggle]();
        }
        else output.WriteLine("Nothing to press: " + name);
    }

    /// <summary>Drags a card onto a zone with the event order of Unity's event system.</summary>
    static void Drag(Draggable card, DropZone zone)
    {
        PointerEventData e = new PointerEventData { pointerDrag = card.gameObject, position = card.transform.position };
        DropZone from = card.transform.parent.GetComponent<DropZone>();
        card.OnBeginDrag(e);
        from.OnPointerExit(e);
        zone.OnPointerEnter(e);
        e.position = zone.transform.position;
        card.OnDrag(e);
        zone.OnDrop(e);
        card.OnEndDrag(e);
    }
}

using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The user's commands: wait SECONDS, click OBJECT, key KEYCODE, gui TEXT, show, quit.
/// </summary>
public static class Commands
{
    public static void Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string argument = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "": break;
            case "wait": Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "click":
                Click(argument);
                Engine.Frame();
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                Engine.Frame();
                break;
            case "gui":
                Engine.PressButton(argument);
                Engine.Frame();
                break;
            case "show": Show(); break;
            case "quit": Engine.Quit(); break;
            default: Engine.Print("Unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Sends OnClick to the active object of that name, as NGUI does for a touched button; else to the
    /// button that shows a label with that text.
    /// </summary>
    public static void Click(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null)
        {
            GameObject label = Engine.SceneObjects.LastOrDefault(o => o.activeInHierarchy && o.GetComponent<UILabel>() && o.GetComponent<UILabel>().text == name);
            for (Transform t = label == null ? null : label.transform; t != null && go == null; t = t.parent)
                if (t.GetComponent<UIEventListener>()) go = t.gameObject;
        }
        if (go == null) Engine.Print("No active object named " + name);
        else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Prints every active widget: label texts and colours, sprite names, slider values.</summary>
    public static void Show()
    {
        foreach (GameObject go in Engine.SceneObjects.Where(o => o.activeInHierarchy))
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label) Engine.Print("label " + go.name + ": \"" + label.text + "\" " + label.color);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite) Engine.Print("sprite " + go.name + ": " + sprite.spriteName);
            UISlider slider = go.GetComponent<UISlider>();
            if (slider) Engine.Print("slider " + go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}

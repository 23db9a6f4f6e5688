using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part in loading one script's scene: makes the objects that the script's public
/// fields point at, a SoundAction, and the buttons wired to the script as the scene's inspector
/// wires them, then adds the script.
/// </summary>
public class Scene
{
    public static readonly string[] scripts = { "warn", "StartGame", "ReturnSelectLevel", "level1", "level2", "level3", "level4", "level10", "level11", "level12", "level13", "level14", "level15", "level16", "level17" };

    public readonly MonoBehaviour script;

    /// <summary>
    /// The buttons that `tap N` presses, and level11's right ones for `tap right N`.
    /// </summary>
    readonly List<Button> taps = new List<Button>();
    readonly List<Button> rightTaps = new List<Button>();

    public Scene(string scriptName)
    {
        Player.NewScene();
        SoundAction sound = new GameObject("SoundAction").AddComponent<SoundAction>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.clickAudio = new AudioClip("click", 0.5f);
        sound.starAudio = new AudioClip("star", 1f);
        sound.errorAudio = new AudioClip("error", 0.5f);

        Type type = typeof(SoundAction).Assembly.GetType(scriptName);
        script = (MonoBehaviour)new GameObject(scriptName).AddComponent(type);
        string handler = "ClickAction";
        switch (scriptName)
        {
            case "StartGame":
                taps.Add(MakeButton("start"));
                handler = "loadScence";
                break;
            case "ReturnSelectLevel":
                taps.Add(MakeButton("back"));
                handler = "ReturnSelectLevelAction";
                break;
            case "level4":
                taps.Add(MakeButton("different"));
                taps.Add(MakeButton("same"));
                break;
            case "level11":
                for (int i = 0; i < 3; i++)
                {
                    Image gesture = MakeImage("Gesture[" + i + "]");
                    MakeImage("Image").transform.parent = gesture.transform;
                    Set("Gesture", i, gesture);
                    taps.Add(MakeChoice("ResultSelectLeft[" + i + "]", i + 1));
                    rightTaps.Add(MakeChoice("ResultSelectRight[" + i + "]", i + 1));
                    Set("ResultSelectLeft", i, taps[i]);
                    Set("ResultSelectRight", i, rightTaps[i]);
                }
                handler = "LeftClickAction";
                break;
            case "level13":
            case "level15":
                for (int i = 0; i < 5; i++)
                {
                    taps.Add(MakeButton("answerButton[" + i + "]"));
                    Set("answerButton", i, taps[i].gameObject);
                    Set("answerText", i, taps[i].gameObject.GetComponentInChildren<Text>());
                }
                break;
        }

        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            Array array = field.GetValue(script) as Array;
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(array.GetValue(i) ?? Make(field.FieldType.GetElementType(), field.Name + "[" + i + "]", scriptName), i);
                }
            }
            else if (field.GetValue(script) == null)
            {
                field.SetValue(script, Make(field.FieldType, field.Name, scriptName));
            }
        }

        // The answer buttons that show a field; level10's cards wire their own.
        switch (scriptName)
        {
            case "level1":
            case "level3":
            case "level16":
                AddButtons((Text[])Get("page"));
                break;
            case "level17":
                AddButtons((Text[])Get("nameText"));
                break;
            case "level12":
                AddButtons((Image[])Get("page"));
                break;
            case "level2":
                taps.Add((Button)Get("word"));
                break;
            case "level14":
                taps.AddRange((Button[])Get("SelectResult"));
                break;
        }
        Wire(taps, handler);
        Wire(rightTaps, "RightClickAction");
    }

    /// <summary>
    /// The button that `tap N` presses; level10's are its cards, in order under CardsView.
    /// </summary>
    public Button Tap(int n, bool right)
    {
        List<Button> buttons = right ? rightTaps : taps;
        if (script is level10)
        {
            Transform cards = ((level10)script).CardsView;
            return n >= 0 && n < cards.childCount ? cards.GetChild(n).GetComponent<Button>() : null;
        }
        return n >= 0 && n < buttons.Count ? buttons[n] : null;
    }

    /// <summary>
    /// One line an object: its path, whether it is active in the hierarchy, and its Text or Image.
    /// </summary>
    public static void Show()
    {
        foreach (GameObject obj in Player.objects)
        {
            string line = PathOf(obj.transform) + (Active(obj.transform) ? " active" : " inactive");
            Text text = obj.GetComponent<Text>();
            Image image = obj.GetComponent<Image>();
            if (text != null)
            {
                line += " text \"" + text.text + "\"" + (text.enabled ? "" : " disabled");
            }
            else if (image != null)
            {
                line += " sprite " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color + (image.enabled ? " enabled" : " disabled");
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Active in the hierarchy: the object and every parent.
    /// </summary>
    static bool Active(Transform t)
    {
        return t.gameObject.activeSelf && (t.parent == null || Active(t.parent));
    }

    /// <summary>
    /// A child that shares its name with a sibling gets its index, as in CardsView/CardPre(Clone)#3.
    /// </summary>
    static string PathOf(Transform t)
    {
        if (t.parent == null)
        {
            return t.gameObject.name;
        }
        int index = 0, same = 0;
        for (int i = 0; i < t.parent.childCount; i++)
        {
            if (t.parent.GetChild(i).gameObject.name == t.gameObject.name)
            {
                same++;
            }
            if (t.parent.GetChild(i) == t)
            {
                index = i;
            }
        }
        return PathOf(t.parent) + "/" + t.gameObject.name + (same > 1 ? "#" + index : "");
    }

    object Get(string field)
    {
        return script.GetType().GetField(field).GetValue(script);
    }

    void Set(string field, int index, object value)
    {
        ((Array)Get(field)).SetValue(value, index);
    }

    /// <summary>
    /// What the scene holds for a field of that type: a GameObject field is the card prefab or a
    /// grid cell, with an "Image" highlight child and a "Text" child.
    /// </summary>
    static object Make(Type type, string name, string scriptName)
    {
        if (type == typeof(Text))
        {
            return new GameObject(name).AddComponent<Text>();
        }
        if (type == typeof(Image))
        {
            return MakeImage(name);
        }
        if (type == typeof(Button))
        {
            return MakeButton(name);
        }
        if (type == typeof(Transform))
        {
            return new GameObject(name).transform;
        }
        if (type == typeof(Sprite))
        {
            return new Sprite(name);
        }
        if (type == typeof(TextAsset))
        {
            return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, scriptName + ".txt")));
        }
        if (type == typeof(GameObject) && name == "CardPre")
        {
            // A prefab is an asset, not an object of the scene.
            GameObject prefab = MakeImage(name).gameObject;
            Player.objects.Remove(prefab);
            prefab.AddComponent<Button>();
            Card card = prefab.AddComponent<Card>();
            card.frontImg = new Sprite("front");
            card.backImg = new Sprite("back");
            return prefab;
        }
        if (type == typeof(GameObject))
        {
            return MakeCell(name);
        }
        return null;
    }

    static GameObject MakeCell(string name)
    {
        GameObject cell = new GameObject(name);
        MakeImage("Image").transform.parent = cell.transform;
        new GameObject("Text").AddComponent<Text>().transform.parent = cell.transform;
        return cell;
    }

    static Image MakeImage(string name)
    {
        return new GameObject(name).AddComponent<Image>();
    }

    /// <summary>
    /// A button with an "Image" child, then a "Text" child.
    /// </summary>
    static Button MakeButton(string name)
    {
        GameObject cell = MakeCell(name);
        cell.AddComponent<Image>();
        return cell.AddComponent<Button>();
    }

    /// <summary>
    /// level11's choice: its child 0 is a Text that holds the gesture's code.
    /// </summary>
    static Button MakeChoice(string name, int code)
    {
        Button button = MakeImage(name).gameObject.AddComponent<Button>();
        Text text = new GameObject("Text").AddComponent<Text>();
        text.text = code.ToString();
        text.transform.parent = button.transform;
        return button;
    }

    void AddButtons(Graphic[] shown)
    {
        foreach (Graphic graphic in shown)
        {
            taps.Add(graphic.gameObject.AddComponent<Button>());
        }
    }

    /// <summary>
    /// Button i calls the handler with i, or with nothing where the handler takes no argument.
    /// </summary>
    void Wire(List<Button> buttons, string handler)
    {
        MethodInfo method = script.GetType().GetMethod(handler);
        for (int i = 0; i < buttons.Count; i++)
        {
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { i };
            buttons[i].onClick.AddListener(() => method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null));
        }
    }
}

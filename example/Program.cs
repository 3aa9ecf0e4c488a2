/*
 * Builds three scenes in code (main menu, gameplay and an info screen), registers them with the
 * engine by index and loads the menu. It then reads console commands one per line and prints a
 * status line for each. Command drives the engine directly: it presses Escape, holds an arrow axis
 * for a number of frames, waits, or calls a named button's click. Status walks the engine's object
 * list and describes what is active. Documents are recognised through one shared sprite instance,
 * so every document prefab is given it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// What the Unity editor's button does: a click calls the method it is wired to.
public class Button : MonoBehaviour
{
    /// <summary>
    /// Filled in by AddButton. Command calls it and then runs one frame, so a scene load the click
    /// requested happens before the status is read.
    /// </summary>
    public Action onClick;
}

public static class Program
{
    /// <summary>
    /// Status recognises a document by reference to this one instance, not by its name, so both
    /// scenes' document prefabs share it.
    /// </summary>
    static readonly Sprite documentSprite = new Sprite { name = "Dokument" };

    public static void Main()
    {
        Register();
        string line;
        // Stops at the end of input or once Application.Quit has set HasQuit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    public static void Register()
    {
        // Makes float.Parse and the 0.00 positions in At use a dot whatever the machine's locale,
        // so "Wait 0.5" reads the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // These indices are what a scene load passes: loading 1 clears every object and runs
        // GamePlay to rebuild them.
        Engine.Scenes[0] = MainMenu;
        Engine.Scenes[1] = GamePlay;
        Engine.Scenes[2] = Info;
        Engine.HasQuit = false;
        Time.timeScale = 1;
        Engine.Load(0);
    }

    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.FirstOrDefault() ?? "";
        // The duration defaults to 0.1 s, which Engine.Run rounds to 5 frames of 0.02 s, and "Left
        // 0.5" gives 25 frames. A second word that is not a number makes float.Parse throw.
        float seconds = words.Length > 1 ? float.Parse(words[1]) : 0.1f;
        switch (name)
        {
            case "Escape":
                // The key counts as pressed for exactly this one frame, because the engine clears
                // pressed keys at the end of each frame.
                Engine.Press(KeyCode.Escape);
                Engine.Frame();
                break;
            case "Wait":
                Engine.Run(seconds);
                break;
            case "Left": case "Right": case "Up": case "Down":
                // Only one axis is set per command, so "Up" gives Horizontal 0 and Vertical 1.
                // Both axes return to 0 after the run.
                Engine.Horizontal = name == "Left" ? -1 : name == "Right" ? 1 : 0;
                Engine.Vertical = name == "Down" ? -1 : name == "Up" ? 1 : 0;
                Engine.Run(seconds);
                Engine.Horizontal = Engine.Vertical = 0;
                break;
            default:
                // Two buttons are named Menu, one in the pause panel and one in the win panel.
                // Both call ExitFromGamePlay, so either match does the same thing.
                var button = GameObject.Find(name)?.GetComponent<Button>();
                if (button == null)
                    return "no " + name + " showing; " + Status();
                button.onClick();
                Engine.Frame();
                break;
        }
        return Status();
    }

    public static string Status()
    {
        var parts = new List<string> { "scene " + Engine.Scene };
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var sound = o.GetComponent<AudioSource>();
            var renderer = o.GetComponent<SpriteRenderer>();
            // The branches are tried in order. A Text always wins, and only Color.yellow and
            // Color.red add a colour word. Next come buttons and names ending in Panel or Sprite.
            // After that, the President, politicians (named by the sprite under Body/Head) and
            // documents are listed with their positions. Any other object is left out.
            if (text != null)
                parts.Add(o.name + " \"" + text.text + "\"" + (text.color.Equals(Color.yellow) ? " yellow" : text.color.Equals(Color.red) ? " red" : ""));
            else if (o.GetComponent<Button>() != null || o.name.EndsWith("Panel") || o.name.EndsWith("Sprite"))
                parts.Add(o.name);
            else if (o.name == "Prezydent")
                parts.Add(At(o.name, o));
            else if (o.GetComponent<PoliticsController>() != null)
                parts.Add(At(o.transform.FindChild("Body").FindChild("Head").GetComponent<SpriteRenderer>().sprite.name, o));
            else if (renderer != null && renderer.sprite == documentSprite)
                parts.Add(At("dokument", o));
            // A playing sound is reported once and then marked stopped, so each clip shows up only
            // in the next status after it starts.
            if (sound != null && sound.isPlaying)
                parts.Add("sound " + sound.clip.name);
            if (sound != null)
                sound.isPlaying = false;
        }
        // For a freshly built menu this gives a line shaped like "scene 0 | PrezioSprite | Play |
        // Info | Exit".
        return string.Join(" | ", parts);
    }

    static string At(string name, GameObject o) => $"{name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.position = new Vector3(x, y);
        o.SetActive(active);
        return o;
    }

    static void AddButton(string name, GameObject parent, Action click) => Make(name, parent).AddComponent<Button>().onClick = click;

    /// <summary>
    /// A trigger box only reports overlaps. A solid box with no Rigidbody2D on it or above it acts
    /// as a wall that moving solid bodies cannot enter.
    /// </summary>
    static void AddBox(GameObject o, float width, float height, bool trigger)
    {
        var box = o.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void AddCamera()
    {
        // An orthographic size of 5 at 16:9 shows 10 units high and about 17.78 units wide.
        var camera = Make("Main Camera").AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.aspect = 16f / 9;
    }

    static PoliticsData Politician(string name, int value) =>
        new PoliticsData { Name = name, Value = value, FaceImage = new Sprite { name = name }, BodyImage = new Sprite { name = name } };

    static void MainMenu()
    {
        AddCamera();
        var document = Make("Dokument", active: false);
        document.AddComponent<SpriteRenderer>().sprite = documentSprite;
        var menu = Make("MainMenu").AddComponent<MainMenuControllerScript>();
        menu.PrezioSprite = Make("PrezioSprite");
        menu.prefabDocument = document;
        AddButton("Play", null, menu.Click_GamePlay);
        AddButton("Info", null, menu.Click_InfoMenu);
        AddButton("Exit", null, menu.Click_Exit);
    }

    static void Info()
    {
        AddCamera();
        Make("InfoText").AddComponent<Text>().text = "Arrows move the President: sign bad politicians' documents, let good ones' fall.";
        AddButton("Back", null, Make("Info").AddComponent<InfoController>().GoToMainMenu);
    }

    static void GamePlay()
    {
        AddCamera();
        var game = Make("GameController");
        game.AddComponent<AudioSource>();
        var kinds = game.AddComponent<KindOfPoliticians>();
        kinds.BadPoliticsDataArray = new[] { Politician("Kombinator", 10), Politician("Lapownik", 20), Politician("Kolesiow", 30) };
        kinds.GoodPoliticsDataArray = new[] { Politician("Spolecznik", -20), Politician("Reformator", -30) };
        game.AddComponent<InitializeMovePlayerBorderScript>();
        game.AddComponent<InitializePoliticsBorder>().horizontalOffset = 1;
        var gp = game.AddComponent<GamePlayControler>();
        gp.speedPolitics = 2.5f;
        gp.DocumentSpeed = 3;
        gp.MaxPoints = 200;
        gp.podpisClip = new AudioClip { name = "podpis" };
        gp.errorClip = new AudioClip { name = "error" };

        var canvas = Make("Canvas");
        var bar = Make("PanelBarNew", canvas);
        Make("SliderMinus", bar).AddComponent<Slider>();
        Make("SliderPlus", bar).AddComponent<Slider>();
        gp.PointsValue = Make("PointsValue", bar).AddComponent<Text>();
        gp.PointsValue.text = "0";
        gp.LeftRP = Make("LeftRP", bar).AddComponent<Text>();
        gp.LeftRP.text = "3RP";
        gp.RightRP = Make("RightRP", bar).AddComponent<Text>();
        gp.RightRP.text = "4RP";
        AddButton("Pause", canvas, gp.GoPauseFromPlay);
        var pause = Make("DimingPausePanel", canvas, active: false);
        AddButton("Resume", pause, gp.GoPlayFromPause);
        AddButton("Menu", pause, gp.ExitFromGamePlay);
        gp.GameOverPanel = Make("GameOverPanel", canvas, active: false);
        gp.NextLevelPanel = Make("NextLevelPanel", canvas, active: false);
        AddButton("Next", gp.NextLevelPanel, gp.NextLevel);
        gp.PreviousLevelPanel = Make("PreviousLevelPanel", canvas, active: false);
        AddButton("Previous", gp.PreviousLevelPanel, gp.PreviousLevel);
        gp.WinPanel = Make("WinPanel", canvas, active: false);
        AddButton("Menu", gp.WinPanel, gp.ExitFromGamePlay);
        gp.JarekPositiveSprite = Make("JarekPositiveSprite", canvas, active: false);
        gp.JarekNegativeSprite = Make("JarekNegativeSprite", canvas, active: false);

        // The President starts at (0, -3.5) with a solid 1.5 by 2 box and a Rigidbody2D, so engine
        // physics undoes any step that would overlap the solid bands.
        gp.Prezydent = Make("Prezydent", null, 0, -3.5f);
        gp.Prezydent.AddComponent<Rigidbody2D>();
        gp.Prezydent.AddComponent<Animator>();
        AddBox(gp.Prezydent, 1.5f, 2, false);
        gp.Prezydent.AddComponent<PlayerControlerScript>().maxSpeed = 6;
        gp.DocumentsBorder = Make("DocumentsBorder", null, 0, -5.5f);
        AddBox(gp.DocumentsBorder, 20, 1, true);
        gp.DocumentsBorder.AddComponent<DocumentsBorderScript>();
        AddBox(Make("LeftBand", null, 0, -3.5f), 1, 4, false);
        AddBox(Make("RightBand", null, 0, -3.5f), 1, 4, false);
        Make("KeyHelper", null, 0, -4.5f);
        AddBox(Make("LeftPoliticsBorder", null, 0, 2.24f), 1, 3, true);
        AddBox(Make("RightPoliticsBorder", null, 0, 2.24f), 1, 3, true);

        // Status looks up Body and then Head under each object that has a PoliticsController, so
        // these child names and this nesting must stay as they are.
        gp.prefabPolitycySprite = Make("Politician", active: false);
        gp.prefabPolitycySprite.AddComponent<Rigidbody2D>();
        AddBox(gp.prefabPolitycySprite, 1, 2, true);
        gp.prefabPolitycySprite.AddComponent<PoliticsController>();
        var body = Make("Body", gp.prefabPolitycySprite);
        body.AddComponent<SpriteRenderer>();
        Make("Head", body, 0, 0.8f).AddComponent<SpriteRenderer>();
        // The Rigidbody2D sits on the root while the box and sprite sit on the child Dokument. The
        // engine still treats that child box as moving, because it searches parents for a body.
        gp.prefabDocument = Make("Document", active: false);
        gp.prefabDocument.AddComponent<Rigidbody2D>();
        var dokument = Make("Dokument", gp.prefabDocument);
        AddBox(dokument, 0.6f, 0.8f, false);
        dokument.AddComponent<Animator>();
        dokument.AddComponent<SpriteRenderer>().sprite = documentSprite;
        dokument.AddComponent<DocumentsController>();
        gp.DocumentsPointsPrefab = Make("Points", active: false);
        gp.DocumentsPointsPrefab.AddComponent<Text>();
        gp.DocumentsPointsPrefab.AddComponent<PointsAnimDisabler>();
    }
}

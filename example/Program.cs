// The start: it does the host's part that Unity does for the game. It builds each scene's objects
// in code, as the scripts in src/ look them up or are handed them, registers the stage prefab,
// loads "title" and runs frames, fed by commands on standard input:
//   tap NAME | hold left SECONDS | hold right SECONDS | back | wait SECONDS
// After each command it prints a status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    public static List<GameObject> buttons = new List<GameObject>();
    public static RotPoint rotPoint;
    public static CameraRelativeControl control;

    static void Main()
    {
        Setup();
        // The title takes taps once it has been up for half a second: give it a second to start.
        Application.LoadLevel("title");
        Engine.Run(1);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    public static void Setup()
    {
        Application.platform = RuntimePlatform.Android;
        Engine.scenes["title"] = Title;
        Engine.scenes["select"] = Select;
        Engine.scenes["game"] = GameScene;
        // One layout stands for every "Stage/StageN".
        Engine.assets = path => path.StartsWith("Stage/") ? Stage(path.Substring(6)) : null;
    }

    public static string Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "tap" && words.Length == 2)
        {
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
                return "no " + words[1] + " is shown";
            Touch(ScreenPoint(target), .1f);
        }
        else if (command == "hold" && words.Length == 3 && (words[1] == "left" || words[1] == "right"))
            Touch(new Vector3(Screen.width * (words[1] == "left" ? .25f : .75f), Screen.height / 2f, 0), Seconds(words[2]));
        else if (command == "back")
        {
            Input.keys.Add(KeyCode.Escape);
            Engine.Frame();
            Input.keys.Clear();
            Engine.Frame();
        }
        else if (command == "wait" && words.Length == 2)
            Engine.Run(Seconds(words[1]));
        else
            return "commands: tap NAME, hold left SECONDS, hold right SECONDS, back, wait SECONDS";
        return Status();
    }

    static float Seconds(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    // A finger down on that point of the screen for the time given, then up for 0.1 s, so that the
    // scripts' polls see it lift before another touch.
    public static void Touch(Vector3 point, float seconds)
    {
        Input.touchCount = 1;
        Input.mousePosition = point;
        Engine.Run(seconds);
        Input.touchCount = 0;
        Engine.Run(.1f);
    }

    // Where the object is seen: the game's buttons by the GUI camera, the rest by the main one.
    public static Vector3 ScreenPoint(GameObject target)
    {
        GameObject gui = GameObject.Find("GUICamera");
        return (gui != null ? gui.camera : Camera.main).WorldToScreenPoint(target.transform.position);
    }

    public static string Status()
    {
        string status = string.Format("level {0} | shown: {1} | selectStage {2}, clearStage {3}", Application.loadedLevelName,
            string.Join(" ", buttons.Where(b => b.activeInHierarchy).Select(b => b.name)), PlayerPrefs.GetInt("selectStage", 1), PlayerPrefs.GetInt("clearStage", 0));
        if (Application.loadedLevelName == "title")
            status += string.Format(CultureInfo.InvariantCulture, " | walker x {0:F1}", GameObject.Find("figure").transform.position.x);
        if (Application.loadedLevelName == "game")
            status += string.Format(CultureInfo.InvariantCulture, " | speed {0:F1}, rotSpeed {1}, stops {2}", rotPoint.speed, control.rotSpeed, GameObject.FindGameObjectsWithTag("Finish").Length);
        return status;
    }

    static GameObject Make(string name, float x, float y, float z, string tag = "Untagged", Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    // An object with a box collider of the given size.
    static GameObject Box(string name, float x, float y, float z, Vector3 size, string tag = "Untagged", int layer = 0, Transform parent = null)
    {
        GameObject g = Make(name, x, y, z, tag, parent);
        g.layer = layer;
        g.transform.localScale = size;
        g.AddComponent<Collider>();
        return g;
    }

    static GameObject Button(string name, float x, float y, float z, int layer, string tag = "Untagged")
    {
        GameObject button = Box(name, x, y, z, new Vector3(1.5f, 1, 1), tag, layer);
        buttons.Add(button);
        return button;
    }

    static void Title()
    {
        buttons.Clear();
        Make("Main Camera", 0, 0, 0, "MainCamera").AddComponent<Camera>();
        Button("Start", -3, -2, 10, 0);
        Button("Tutrial", 0, -2, 10, 0);
        Button("Other", 3, -2, 10, 0);
        GameObject touch = Make("GUItouch", 0, 0, 0);
        touch.AddComponent<AudioSource>();
        touch.AddComponent<GUItouch>();
        GameObject figure = Make("figure", 0, 2, 15);
        figure.AddComponent<Animation>().AddClip(new AnimationClip { name = "run" }, "run");
        figure.AddComponent<TitleAnime>();
        figure.AddComponent<ConHuman>();
        figure.AddComponent<CharacterController>();
        Make("GameFeatObj", 0, 0, 0).AddComponent<GameFeatObj>();
    }

    static void Select()
    {
        buttons.Clear();
        Make("Main Camera", 0, 0, 0, "MainCamera").AddComponent<Camera>();
        for (int i = 0; i < 20; i++)
        {
            float x = i % 5 * 2 - 4, y = 3 - i / 5 * 2;
            Make("label", x, y, 10, parent: Button((i + 1).ToString(), x, y, 10, 10, "stage").transform).AddComponent<TextMesh>();
        }
        Button("Bt_next", 7, 0, 10, 10);
        Button("Bt_pre", -7, 0, 10, 10);
        Button("Bt_return", 0, -4.5f, 10, 10);
        GameObject select = Make("ConSelect", 0, 0, 0);
        select.AddComponent<AudioSource>();
        select.AddComponent<ConSelect>();
    }

    static void GameScene()
    {
        buttons.Clear();
        Make("GUICamera", 100, 0, 0).AddComponent<Camera>();
        string[] names = { "Bt_other", "Bt_retry", "Bt_next", "Bt_select" };
        for (int i = 0; i < names.Length; i++)
            Button(names[i], 97 + 2 * i, -3, 10, 10);
        Make("goal", 0, 0, 80);
        Make("particle_clear", 0, 0, 80);
        for (int i = 0; i < 3; i++)
            Make("stop" + (i + 1), 98 + 2 * i, 3, 10, "Finish");
        Make("pipe", 0, 0, 100, "pipe");
        GameObject bgm = Make("bgm", 0, 0, 0);
        bgm.AddComponent<AudioSource>();

        // Four walls on layer 11 around the path along z.
        Box("wallUp", 0, 5, 100, new Vector3(10, 1, 220), layer: 11);
        Box("wallDown", 0, -5, 100, new Vector3(10, 1, 220), layer: 11);
        Box("wallRight", 5, 0, 100, new Vector3(1, 10, 220), layer: 11);
        Box("wallLeft", -5, 0, 100, new Vector3(1, 10, 220), layer: 11);

        GameObject point = Make("RotPoint", 0, 0, 0);
        rotPoint = point.AddComponent<RotPoint>();
        rotPoint.moveOn = true;
        GameObject player = Box("player", 0, 0, 0, new Vector3(1, 1, 1), "Player", parent: point.transform);
        player.collider.isTrigger = true;
        player.AddComponent<AudioSource>();
        iTweenEvent itween = player.AddComponent<iTweenEvent>();
        control = player.AddComponent<CameraRelativeControl>();
        control.rpChash = rotPoint;
        control.itween = itween;
        control.bgm = bgm;
        // The sounds and clips that the editor would hand in, each named after its field.
        foreach (FieldInfo field in typeof(CameraRelativeControl).GetFields())
            if (field.FieldType == typeof(AudioClip) || field.FieldType == typeof(AnimationClip))
            {
                UnityEngine.Object clip = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                clip.name = field.Name;
                field.SetValue(control, clip);
            }
        GameObject nose = Box("ConCol", 0, 0, 0, new Vector3(1, 1, 1), parent: point.transform);
        nose.collider.isTrigger = true;
        ConCol conCol = nose.AddComponent<ConCol>();
        conCol.CRCchash = control;
        conCol.itween = itween;
        Make("ConDirection", 0, 3, -5).AddComponent<ConDirection>().targetTrs = player.transform;
    }

    // The stage prefab: two stage meshes, then along the path two enemies, a hitObj, a penalty and
    // the goal, so that a run with no input clears it.
    static GameObject Stage(string name)
    {
        GameObject stage = Make(name, 0, 0, 0);
        foreach (string mesh in new[] { "stageA", "stageB" })
            Make(mesh, 0, -20, 0, "stage", stage.transform).AddComponent<MeshFilter>().mesh = new Mesh { name = mesh };
        Piece("enemy1", "enemy", 15, stage.transform);
        Piece("enemy2", "enemy", 25, stage.transform);
        Piece("hitObj", "hitObj", 35, stage.transform);
        Piece("penalty", "penalty", 55, stage.transform);
        Piece("GoalObj", "Untagged", 80, stage.transform);
        return stage;
    }

    public static GameObject Piece(string name, string tag, float z, Transform parent)
    {
        GameObject piece = Box(name, 0, 0, z, new Vector3(3, 3, 1), tag, parent: parent);
        piece.AddComponent<MeshFilter>();
        piece.AddComponent<MeshRenderer>();
        return piece;
    }
}

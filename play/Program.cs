// The host's part, which Unity plays in the phone game: builds the scene in code, as the Unity scene
// holds it, with plain values and blank sprites, runs the frames on the engine stand-in in stubs/,
// and turns typed commands into the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    public GameManagerV2 manager;
    public UIHandler uiHandler;

    private Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
    private Dictionary<string, Action> onClick = new Dictionary<string, Action>();

    //dotnet run --project play [player name]: with a name, that player signs in to Play Games
    public static void Main(string[] args)
    {
        // Set before the scene is built; with no argument it is null.
        PlayGamesPlatform.Instance.playerName = args.Length > 0 ? args[0] : null;
        Program program = new Program();
        // Printed before any frame runs, so no component has had its Awake or Start yet.
        Console.Write(program.Screen());
        string line;
        // Stops at the end of input, or once Application.Quit has been called; the flag is checked
        // before each read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(program.Command(line));
        }
    }

    public Program()
    {
        GameObject managerObject = new GameObject("Manager");
        managerObject.tag = "Manager";
        // Engine calls Awake and Start in scene order and, within one object, in the order the
        // components were added, so TileSpawner comes first, then UIHandler, then GameManagerV2.
        TileSpawner tileSpawner = managerObject.AddComponent<TileSpawner>();
        uiHandler = managerObject.AddComponent<UIHandler>();
        manager = managerObject.AddComponent<GameManagerV2>();

        tileSpawner.tilePrefab = Prefab("Tile", new Color(1f, 1f, 1f));
        // Copies keep this tag, and that is how Incoming finds the tiles made from this prefab.
        tileSpawner.tilePrefab.tag = "MoveTile";
        tileSpawner.tilePrefab.AddComponent<MoveTile>();
        tileSpawner.decorations = new GameObject[] { Prefab("Tree", new Color(1f, 1f, 1f)), Prefab("Rock", new Color(1f, 1f, 1f)) };
        foreach (GameObject decoration in tileSpawner.decorations)
        {
            decoration.AddComponent<Decoration>();
        }
        //In the order of TileModifier.Modifiers after None
        tileSpawner.modifierPrefabs = new GameObject[] { Prefab("DoubleScore", new Color(1f, 0.8f, 0f)), Prefab("DoubleTime", new Color(0f, 0.6f, 1f)), Prefab("HalfTime", new Color(0.4f, 1f, 0.4f)), Prefab("Hidden", new Color(0.5f, 0.5f, 0.5f)) };
        tileSpawner.decorationFrequency = 0.3f;

        manager.initialTileSpeed = 6f;
        manager.snapLeniency = 0.3f;
        manager.modFrequency = 0.1f;
        manager.colors = new Color[] { new Color(0.95f, 0.4f, 0.35f), new Color(0.95f, 0.75f, 0.3f), new Color(0.45f, 0.8f, 0.45f), new Color(0.35f, 0.6f, 0.9f), new Color(0.65f, 0.45f, 0.85f) };

        // It is a scene object, not a prefab, so it is live from the first frame, and its tag
        // keeps it out of Incoming's MoveTile search.
        GameObject startTile = Sprite("StartTile", new Color(0.9f, 0.9f, 0.85f));
        startTile.tag = "StartTile";
        startTile.AddComponent<MoveTile>().SetPosition(new Vector2(-2f, 0f));

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        // CameraFollow keeps the camera's own z when it moves it, so the camera stays at -10.
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        // Camera.main finds this component through the MainCamera tag.
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraFollow>().manager = manager;

        // Sprite adds the SpriteRenderer before Background is added, and Background's Awake reads
        // that renderer and its colour.
        Sprite("Background", new Color(0.2f, 0.25f, 0.35f)).AddComponent<Background>();

        AudioHandler audioHandler = new GameObject("Audio").AddComponent<AudioHandler>();
        // AudioSource.Play logs the object's name, so PlayEffect prints "Sound: Tile placed".
        audioHandler.effectSource = Make("Tile placed", audioHandler.transform).AddComponent<AudioSource>();
        audioHandler.menuClickSource = Make("Menu click", audioHandler.transform).AddComponent<AudioSource>();
        manager.audioHandler = audioHandler;
        uiHandler.audioHandler = audioHandler;
        uiHandler.manager = manager;

        uiHandler.scoreTxt = MakeText("Score Text", null, "0");
        // Inactive, so Screen leaves it out until something activates it.
        uiHandler.scoreTxt.gameObject.SetActive(false);
        uiHandler.blackBackdrop = new GameObject("Black Backdrop");
        // It has no parent and is active, so Screen lists it from the first output.
        Text loadingText = MakeText("Loading", null, "Loading...");

        uiHandler.startScreen = new GameObject("Start Screen");
        MakeText("YourBestStart", uiHandler.startScreen.transform, string.Empty);
        Text globalBestStart = MakeText("GlobalBestStart", uiHandler.startScreen.transform, string.Empty);
        Text globalBestName = MakeText("GlobalBestName", uiHandler.startScreen.transform, string.Empty);
        // The button object has only a Transform: the command word and the action stored with it
        // are what make it work.
        Button("Play", uiHandler.startScreen, "play", uiHandler.StartOnClick);
        uiHandler.leaderboardBtn = Button("Leaderboard", uiHandler.startScreen, "leaderboard", uiHandler.ShowLeaderboards);
        Button("Achievements", uiHandler.startScreen, "achievements", uiHandler.ShowAchievements);
        // Inactive, so every text and button under it is out of the hierarchy: Screen omits them,
        // and Command refuses the play, leaderboard and achievements words.
        uiHandler.startScreen.SetActive(false);

        uiHandler.loseScreen = new GameObject("Lose Screen");
        MakeText("Score", uiHandler.loseScreen.transform, string.Empty);
        MakeText("Best Score", uiHandler.loseScreen.transform, string.Empty);
        Text globalBestEnd = MakeText("Global Best", uiHandler.loseScreen.transform, string.Empty);
        Button("Retry", uiHandler.loseScreen, "retry", manager.RestartGame);
        // Likewise, retry is refused until something activates the lose screen.
        uiHandler.loseScreen.SetActive(false);

        GooglePlayIntegration googlePlay = new GameObject("Google Play").AddComponent<GooglePlayIntegration>();
        googlePlay.startScreenGlobal = globalBestStart;
        googlePlay.endScreenBlobal = globalBestEnd;
        googlePlay.loadingText = loadingText;
        googlePlay.startScreenBestName = globalBestName;
        googlePlay.ldbrdBtn = uiHandler.leaderboardBtn;
        googlePlay.uiHandler = uiHandler;
    }

    //Runs one command and gives back what is on screen after it
    public string Command(string line)
    {
        // Runs of spaces give no empty words, so a blank line yields the empty command and the
        // help text.
        string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        float seconds;
        // With InvariantCulture, "0.5" parses with a dot whatever the machine's locale.
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // At 60 frames a second, wait 1.5 runs 90 frames, wait 0.005 rounds 0.3 down to none,
            // and a negative wait runs none; the screen is printed in every case.
            int frames = (int)Math.Round(seconds * 60f);
            for (int frame = 0; frame < frames; frame++)
            {
                Engine.RunFrame();
            }
        }
        else if (command == "tap")
        {
            // RunFrame clears Input at its end, so the touch is seen during exactly one frame.
            Input.touches = new Touch[] { new Touch { phase = TouchPhase.Began } };
            Engine.RunFrame();
        }
        else if (command == "click")
        {
            // Button 0 counts as pressed only during this one frame.
            Input.mouseButtons.Add(0);
            Engine.RunFrame();
        }
        else if (command == "esc")
        {
            Input.keys.Add(KeyCode.Escape);
            Engine.RunFrame();
        }
        else if (buttons.ContainsKey(command))
        {
            // No frame runs while the button's screen is hidden.
            if (!buttons[command].activeInHierarchy)
            {
                return "The " + buttons[command].name + " button is not on screen.\n";
            }
            // The action runs between frames, and one frame then lets the scene react before the
            // screen is read.
            onClick[command]();
            Engine.RunFrame();
        }
        else
        {
            // Also reached by wait without exactly one number that parses; no frame runs.
            return "Commands: wait S, tap, click, esc, play, retry, leaderboard, achievements\n";
        }
        return Screen();
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Only texts on objects active in the hierarchy are found, in the order the objects were
        // created.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (text.enabled)
            {
                screen.AppendLine(text.gameObject.name + ": " + text.text);
            }
        }
        List<string> shown = new List<string>();
        foreach (GameObject button in buttons.Values)
        {
            if (button.activeInHierarchy)
            {
                shown.Add("[" + button.name + "]");
            }
        }
        if (shown.Count > 0)
        {
            screen.AppendLine(string.Join(" ", shown));
        }
        // Prints, for example, "top: (1.00, 0.50)  incoming: (2.00, 1.00)", or only the top part
        // when no tile is sliding in.
        if (manager.LatestTile != null)
        {
            screen.Append("top: " + Iso(manager.LatestTile));
            MoveTile incoming = Incoming();
            screen.AppendLine(incoming != null ? "  incoming: " + Iso(incoming) : string.Empty);
        }
        return screen.ToString();
    }

    //The tile sliding in: the one in play that is not placed yet
    public MoveTile Incoming()
    {
        // Outside Playing nothing counts as incoming, even if MoveTile objects remain in the
        // scene.
        if (manager.CurrentGameState == GameState.Playing)
        {
            // Only active objects tagged MoveTile are searched, so the prefab and the StartTile
            // are never candidates.
            foreach (GameObject tileObject in GameObject.FindGameObjectsWithTag("MoveTile"))
            {
                MoveTile tile = tileObject.GetComponent<MoveTile>();
                // A tile found among TileCollection's values is already placed; the first one in
                // scene order that is not placed is returned.
                if (!MoveTile.TileCollection.ContainsValue(tile))
                {
                    return tile;
                }
            }
        }
        return null;
    }

    private static string Iso(MoveTile tile)
    {
        // Invariant culture and two decimals, so x = 1.5 prints as 1.50 on any locale.
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", tile.isometricTransform.x, tile.isometricTransform.y);
    }

    private static GameObject Make(string name, Transform parent)
    {
        GameObject obj = new GameObject(name);
        // Setting parent links the two both ways, so the child follows the parent's
        // activeInHierarchy and is destroyed or copied along with it.
        obj.transform.parent = parent;
        return obj;
    }

    private static Text MakeText(string name, Transform parent, string content)
    {
        Text text = Make(name, parent).AddComponent<Text>();
        text.text = content;
        text.fontSize = 53;
        return text;
    }

    private static GameObject Sprite(string name, Color color)
    {
        GameObject obj = new GameObject(name);
        obj.AddComponent<SpriteRenderer>().color = color;
        return obj;
    }

    //Prefabs stay out of the scene
    private static GameObject Prefab(string name, Color color)
    {
        GameObject prefab = Sprite(name, color);
        // GameObject.Copy does not carry isPrefab over, so each Instantiate copy is active and
        // gets Awake, Start and Update, while the prefab itself is never found by tag or by
        // FindObjectsOfType.
        prefab.isPrefab = true;
        return prefab;
    }

    private GameObject Button(string name, GameObject screen, string command, Action click)
    {
        // A second button with the same command word replaces the first one in both dictionaries.
        buttons[command] = Make(name, screen.transform);
        onClick[command] = click;
        return buttons[command];
    }
}

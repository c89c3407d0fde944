/*
 * Builds the menu and game scenes in code and hands them to the host as its build order: the menu
 * at index 0, the game at index 1. Each builder creates the objects, adds the scripts and wires
 * their fields and button listeners. Scripts and Shell later look these objects up by tag, by name
 * or by child position. Make, MakeButton, MakeToggle and MakeWall share the naming, parenting and
 * tagging work. Prefab loads saved objects through Resources.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes of the build, made in code from the scripts and the prefab data, as the engine's scene files
/// would hold them: 0 the menu, 1 the game.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The tuple order is the build order: the menu comes first, so Host.Boot loads it as scene 0.
    /// </summary>
    public static void Boot() => Host.Boot(("Menu", Menu), ("Game", Game));

    static GameObject Make(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        // Setting the parent through the transform keeps the world position, so a new object at
        // the origin stays at the origin under any parent.
        go.transform.parent = parent;
        // A null tag leaves the object untagged; a tag set here is what FindGameObjectWithTag
        // finds later.
        if (tag != null) go.tag = tag;
        return go;
    }

    static GameObject Prefab(string path) => Resources.Load<GameObject>(path);

    static Button MakeButton(string name, Transform parent, Action onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle MakeToggle(string name, Transform parent, params Action[] onChange)
    {
        var toggle = Make(name, parent).AddComponent<Toggle>();
        // Each action gets its own listener that drops the new bool value, so every callback runs
        // on each change, in the order given.
        foreach (var call in onChange) toggle.onValueChanged.AddListener(_ => call());
        return toggle;
    }

    static void MakeWall(Vector3 position, Vector2 size)
    {
        var wall = Make("Wall");
        wall.layer = 9;
        wall.transform.position = position;
        // The walls get no Rigidbody2D, so they take part only in contacts with an object that has
        // one, such as the title bullet.
        wall.AddComponent<BoxCollider2D>().size = size;
    }

    /// <summary>
    /// Every sound starts at full volume and normal pitch, with a clip named after the sound; only
    /// the music passes loop true.
    /// </summary>
    static Sound MakeSound(string name, bool loop = false) =>
        new Sound { name = name, clip = new AudioClip(name), volume = 1, pitch = 1, loop = loop };

    static void Menu()
    {
        // The three managers are made first so that the buttons and toggles below can bind their
        // methods as listeners.
        var manager = Make("GameManager").AddComponent<GameManager>();
        var info = Make("MainMenuPassInfo").AddComponent<MainMenuPassInfo>();
        var audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.sounds = new[] { MakeSound("MenuMusic", loop: true) };
        audio.infoPass = info.gameObject;

        // Play, Quit and Options have no parent, so GameObject.Find still reaches them by name
        // while the options panel is closed.
        MakeButton("Play", null, manager.StartGame);
        MakeButton("Quit", null, manager.Quit);
        var options = Make("Options Panel");
        // The panel starts hidden, and its size buttons and toggles are its children, so they are
        // inactive in the hierarchy until Options opens it.
        options.SetActive(false);
        // The panel is shown before OptionsOpen runs, so that method runs with the panel already
        // active.
        MakeButton("Options", null, () => { options.SetActive(true); info.OptionsOpen(); });
        info.tinyButton = MakeButton("Tiny", options.transform, info.Tiny);
        info.smallButton = MakeButton("Small", options.transform, info.Small);
        info.mediumButton = MakeButton("Medium", options.transform, info.Medium);
        info.largeButton = MakeButton("Large", options.transform, info.Large);
        info.xlButton = MakeButton("XL", options.transform, info.XL);
        info.massiveButton = MakeButton("Massive", options.transform, info.Massive);
        // Music has two listeners: the pass-info record runs first, then the audio manager's
        // switch; Sound has only the record.
        info.music = MakeToggle("Music", options.transform, info.ToggledMusic, audio.ToggleMusic);
        info.sound = MakeToggle("Sound", options.transform, info.ToggledSound);

        // The title player shoots its one bullet around a walled square.
        var playerTN = Make("PlayerTN");
        // PlayerShoot is added in the same line, so clicking the title player's own button calls
        // Shoot on that object.
        playerTN.AddComponent<Button>().onClick.AddListener(playerTN.AddComponent<PlayerShoot>().Shoot);
        // The bullet is a child of the title player, and its mover starts disabled, so it rests at
        // the player until something enables it.
        var bullet = Make("BulletTN", playerTN.transform);
        var move = bullet.AddComponent<BulletMoveTN>();
        move.playerTN = playerTN;
        move.enabled = false;
        // The body is what makes the bullet's overlaps with the collider-only walls count as
        // contacts.
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        // The four walls form a square: centres 4 units out, each 9 long and 1 thick, so their
        // inner faces lie 3.5 units from the origin.
        MakeWall(new Vector3(0, 4, 0), new Vector2(9, 1));
        MakeWall(new Vector3(0, -4, 0), new Vector2(9, 1));
        MakeWall(new Vector3(4, 0, 0), new Vector2(1, 9));
        MakeWall(new Vector3(-4, 0, 0), new Vector2(1, 9));
    }

    static void Game()
    {
        // Shell counts rooms, clones, bullets and enemies as the children of these tagged
        // containers.
        Make("RoomContainer", tag: "RoomContainer");
        Make("CloneContainer", tag: "CloneContainer");
        Make("BulletContainer", tag: "BulletContainer");
        Make("EnemyContainer", tag: "EnemyContainer");

        // The start room is placed at the origin and kept as ogRoom, not put under RoomContainer,
        // so Shell adds it to the map separately.
        var startRoom = UnityEngine.Object.Instantiate(Prefab("Rooms/4_Side_Rooms/TRBL"), Vector3.zero, Quaternion.identity);
        var destroyer = Make("Destroyer", tag: "Destroyer");
        destroyer.AddComponent<Destroyer>();
        var destroyerTrigger = destroyer.AddComponent<BoxCollider2D>();
        // Because the destroyer's collider is a trigger, any overlap with it is reported as
        // OnTriggerEnter2D rather than as a collision.
        destroyerTrigger.isTrigger = true;

        var player = UnityEngine.Object.Instantiate(Prefab("Prefabs/Player"), Vector3.zero, Quaternion.identity);
        player.name = "Player";

        var camera = Make("Main Camera", tag: "MainCamera");
        // The controller gets the Camera on its own object, the one that Camera.main finds through
        // the MainCamera tag.
        camera.AddComponent<CameraController>().cam = camera.AddComponent<Camera>();

        // One object carries the game manager, the quit script and the audio manager, so the menu
        // buttons below bind to methods on it.
        var managers = Make("GameManager");
        var manager = managers.AddComponent<GameManager>();
        var quit = managers.AddComponent<QuitButton>();
        var audio = managers.AddComponent<AudioManager>();
        audio.sounds = new[]
        {
            MakeSound("MainMusic", loop: true), MakeSound("PlayerShoot"), MakeSound("Hit"), MakeSound("Hurt"),
            MakeSound("PlayerDestroyed"), MakeSound("Destroyed1"), MakeSound("Destroyed2"), MakeSound("Destroyed3"),
        };

        // PlayerMove reads the menus by their order: 0 pause, 1 between rooms, 2 loading screen, 3 death.
        var menus = Make("Menus");
        // Each menu gets Restart, Menu and Quit buttons and starts hidden; its index among the
        // children of Menus follows the order in which it is made.
        GameObject MakeMenu(string name)
        {
            var menu = Make(name, menus.transform);
            MakeButton("Restart", menu.transform, manager.Restart);
            MakeButton("Menu", menu.transform, quit.ReturnToMenu);
            MakeButton("Quit", menu.transform, quit.quit);
            menu.SetActive(false);
            return menu;
        }
        var pause = MakeMenu("Pause Menu");
        // The size text is the pause menu's last child, so Shell prints its text whenever the
        // pause menu is up.
        var sizeText = Make("Dungeon Size Text", pause.transform).AddComponent<Text>();
        MakeMenu("Between Rooms Menu");
        // Made between the other menus so that it lands at index 2; it has no buttons, and Shell
        // checks GetChild(2) for it.
        var loading = Make("Loading Screen", menus.transform);
        MakeMenu("Death Menu");

        // RoomTemplates reads the progress Slider every frame, so it stays active outside the loading screen.
        var progress = Make("Loading Progress");
        progress.AddComponent<Image>();
        Make("Slider", progress.transform).AddComponent<Slider>();
        var overlay = Make("Loading Overlay");
        overlay.AddComponent<Image>();
        overlay.SetActive(false);
        var indicator = Make("Loading Indicator");
        indicator.SetActive(false);

        var rooms = Make("Rooms", tag: "Rooms");
        var templates = rooms.AddComponent<RoomTemplates>();
        templates.waitTime = 1;
        // Exit rooms are loaded in the order T, R, B, L, each path being "Rooms/Ending_Rooms/Exit
        // " plus the letter, for example Exit R.
        templates.end = new[] { "T", "R", "B", "L" }.Select(d => Prefab("Rooms/Ending_Rooms/Exit " + d)).ToArray();
        templates.ogRoom = startRoom;
        templates.boss = Prefab("Prefabs/Boss");
        // The four loading parts go in this order: the screen, the progress bar, the overlay, the
        // indicator.
        templates.loadingScreenComponents = new[] { loading, progress, overlay, indicator };

        manager.pauseMenu = pause;
        // The managers get the Rooms object itself, not its RoomTemplates component.
        manager.templates = rooms;
        manager.player = player;
        manager.dungeonSizeTxt = sizeText;
        quit.templates = rooms;
    }
}

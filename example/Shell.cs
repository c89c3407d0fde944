/*
 * Reads one text command at a time, turns it into input for the host or into frames, and prints a
 * text picture of the scene on request. Run splits a line into a command word and its argument and
 * parses the argument's numbers with the invariant culture. It then sets axes, the mouse or keys,
 * advances frames, clicks a named button or toggle, seeds the random numbers, or writes Screen.
 * Screen reads the menu scene through its title objects, and the game scene through the tagged
 * containers and the children of Menus, picked by position.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Typed input, one command a line: wait N, press KEY, axis X Y, mouse X Y, click NAME, seed N, show.
/// </summary>
public class Shell
{
    readonly TextWriter output;

    public Shell(TextWriter output) { this.output = output; }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Run(string line)
    {
        // Splitting happens at the first space only, so words holds at most the command and the
        // rest of the line; a blank line gives an empty array and so a null command.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // A word that is not a number becomes NaN instead of stopping the parse; "axis 0.5 -2"
        // gives [0.5, -2].
        float[] numbers = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // The cast drops the fraction, so wait 2.9 runs two frames.
                Frames((int)numbers[0]);
                break;
            case "press":
                // The key name is matched ignoring case, so press escape gives KeyCode.Escape; the
                // key goes down for the next frame, which this command runs at once.
                Host.PressKey(Enum.Parse<KeyCode>(arg, true));
                Frames(1);
                break;
            // axis, mouse and seed run no frame; their values are read by the frames of a later
            // wait, press or click.
            case "axis":
                // Clamping keeps each axis in -1 to 1, so axis 0.5 -2 sets Horizontal 0.5 and
                // Vertical -1.
                Host.SetAxis("Horizontal", Math.Clamp(numbers[0], -1, 1));
                Host.SetAxis("Vertical", Math.Clamp(numbers[1], -1, 1));
                break;
            case "mouse":
                Host.SetMouse(numbers[0], numbers[1]);
                break;
            case "click":
                Click(arg);
                Frames(1);
                break;
            case "seed":
                // Seeding replaces the generator, so the same seed followed by the same commands
                // replays the same random sequence.
                UnityEngine.Random.InitState((int)numbers[0]);
                break;
            case "show":
                output.Write(Screen());
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        return !Host.HasQuit;
    }

    static void Frames(int count)
    {
        // The loop stops early once the game has quit, so a wait issued after Quit runs no more
        // frames.
        for (int i = 0; i < count && !Host.HasQuit; i++) Host.Frame();
    }

    void Click(string name)
    {
        // Find sees only objects active in the hierarchy, so a button inside the closed options
        // panel is reported as missing.
        var target = GameObject.Find(name);
        var button = target?.GetComponent<Button>();
        var toggle = target?.GetComponent<Toggle>();
        if (button != null)
        {
            // The control is selected first, so Screen reports it as selected.
            button.Select();
            button.onClick.Invoke();
        }
        else if (toggle != null)
        {
            toggle.Select();
            // Setting isOn to its opposite always changes the value, so onValueChanged calls its
            // listeners.
            toggle.isOn = !toggle.isOn;
        }
        else output.WriteLine("no active button or toggle named " + name);
    }

    /// <summary>What the screen would show.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        var scene = SceneManager.GetActiveScene();
        s.AppendLine($"== {scene.name} ==");
        // Build index 0 is the menu scene, whose objects differ from the game's, so it is
        // described on its own and returns early.
        if (scene.buildIndex == 0)
        {
            s.AppendLine("selected: " + (Selectable.selected ? Selectable.selected.name : "none"));
            var info = UnityEngine.Object.FindObjectOfType<MainMenuPassInfo>();
            // The options count as open while the music toggle, one of the panel's children, is
            // active in the hierarchy.
            s.AppendLine($"options: {(info.music.gameObject.activeInHierarchy ? "open" : "closed")}; music {(info.music.isOn ? "on" : "off")}, sound {(info.sound.isOn ? "on" : "off")}");
            var bullet = GameObject.Find("PlayerTN").GetComponentInChildren<BulletMoveTN>();
            s.AppendLine($"title bullet: {Position(bullet.transform)} {(bullet.enabled ? "flying" : "at the player")}");
            return s.ToString();
        }

        var templates = GameObject.FindGameObjectWithTag("Rooms").GetComponent<RoomTemplates>();
        var menus = GameObject.Find("Menus").transform;
        s.AppendLine($"loading screen: {(menus.GetChild(2).gameObject.activeSelf ? "up" : "closed")}; dungeon size {templates.dungeonSize}");
        var rooms = GameObject.FindGameObjectWithTag("RoomContainer").transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        // The start room is not under RoomContainer, so it is put first while it is still active.
        if (templates.ogRoom.activeSelf) rooms.Insert(0, templates.ogRoom);
        s.AppendLine($"rooms: {rooms.Count}; exit: {(templates.trigger ? Position(templates.trigger.transform) : "none")}");
        s.Append(Map(rooms));

        var player = GameObject.FindGameObjectWithTag("Player");
        int clones = GameObject.FindGameObjectWithTag("CloneContainer").transform.childCount;
        // A missing or destroyed player prints as gone; the clone count is printed either way.
        if (player)
        {
            var move = player.GetComponent<PlayerMove>();
            s.AppendLine($"player: {Position(player.transform)} split {move.split} speed {move.speed:0.0#} clones {clones}");
        }
        else s.AppendLine($"player: gone; clones {clones}");
        s.AppendLine($"camera size: {Camera.main.orthographicSize:0.0#}");
        foreach (Transform t in GameObject.FindGameObjectWithTag("EnemyContainer").transform)
        {
            var enemy = t.GetComponent<Enemy>();
            var boss = t.GetComponent<Boss>();
            // A child with a Boss prints as a boss, any other child prints Enemy's health; health
            // shows at most one decimal, as in 12.5.
            s.AppendLine($"{(boss ? "boss" : "enemy")} at {Position(t)} health {(boss ? boss.health : enemy.health):0.#}");
        }
        s.AppendLine($"bullets: {GameObject.FindGameObjectWithTag("BulletContainer").transform.childCount}");
        foreach (Transform menu in menus)
            if (menu.gameObject.activeSelf && menu.name != "Loading Screen")
                s.AppendLine("menu: " + menu.name + (menu.GetChild(menu.childCount - 1).GetComponent<Text>() is Text text && text ? $" \"{text.text}\"" : ""));
        return s.ToString();
    }

    /// <summary>
    /// Positions are rounded to two decimals, and adding 0.0 turns a negative zero into 0, so x =
    /// -0.004 prints as 0, not -0.
    /// </summary>
    static string Position(Transform t) => FormattableString.Invariant($"({Math.Round(t.position.x, 2) + 0.0:0.##}, {Math.Round(t.position.y, 2) + 0.0:0.##})");

    /// <summary>A cell for each room position (16 units apart), north up, holding the room's prefab name.</summary>
    static string Map(System.Collections.Generic.List<GameObject> rooms)
    {
        // Each position is divided by 16 and rounded, so a room at (32, -16) goes to cell (2, -1);
        // rooms that share a cell are joined with a plus.
        var cells = rooms.GroupBy(r => (x: (int)Math.Round(r.transform.position.x / 16), y: (int)Math.Round(r.transform.position.y / 16)))
            .ToDictionary(g => g.Key, g => string.Join("+", g.Select(r => r.name.Replace("(Clone)", ""))));
        if (cells.Count == 0) return "";
        // Every cell is padded to the longest name so the columns line up.
        int width = cells.Values.Max(v => v.Length);
        var s = new StringBuilder();
        // Rows run from the highest y down, so north is at the top; each row is labelled with its
        // y in world units.
        for (int y = cells.Keys.Max(k => k.y); y >= cells.Keys.Min(k => k.y); y--)
        {
            s.Append(FormattableString.Invariant($"{y * 16,5} |"));
            for (int x = cells.Keys.Min(k => k.x); x <= cells.Keys.Max(k => k.x); x++)
                s.Append(' ').Append((cells.TryGetValue((x, y), out var name) ? name : ".").PadRight(width));
            s.AppendLine();
        }
        s.AppendLine(FormattableString.Invariant($"      x from {cells.Keys.Min(k => k.x) * 16}, a cell each 16"));
        return s.ToString();
    }
}

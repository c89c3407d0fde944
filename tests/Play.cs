using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the program as a player would: its scenes, its typed commands and what it prints.</summary>
static class Play
{
    static Shell shell;
    public static StringWriter Output { get; private set; }

    public static void Boot(int seed = 1)
    {
        Scenes.Boot();
        Output = new StringWriter();
        Console.SetOut(Output);
        UnityEngine.Random.InitState(seed);
        shell = new Shell(Output);
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) shell.Run(command);
    }

    /// <summary>From the menu into a dungeon of the given size, run until it has finished loading.</summary>
    public static void Dungeon(string size = "Tiny", int seed = 1)
    {
        Boot(seed);
        Run("click Options", "click " + size, "click Play");
        Until(() => Templates.doneSpawning, 5000);
    }

    public static void Until(Func<bool> done, int frames)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < frames, "still not done after " + frames + " frames");
            Host.Frame();
        }
    }

    public static RoomTemplates Templates => GameObject.FindGameObjectWithTag("Rooms").GetComponent<RoomTemplates>();
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    public static PlayerMove Mover => Player.GetComponent<PlayerMove>();
    public static Transform Container(string tag) => GameObject.FindGameObjectWithTag(tag).transform;
    public static List<Transform> Children(string tag) => Container(tag).Cast<Transform>().ToList();
    public static GameObject Menu(int index) => GameObject.Find("Menus").transform.GetChild(index).gameObject;
    public static string RoomName(GameObject room) => room.name.Replace("(Clone)", "");
    public static (int, int) Cell(Vector3 p) => ((int)Math.Round(p.x / 16), (int)Math.Round(p.y / 16));

    /// <summary>Puts the mouse on a world point, as seen through the camera.</summary>
    public static void AimAt(Vector3 target)
    {
        var camera = Camera.main;
        float unitsPerPixel = camera.orthographicSize / (Camera.ScreenHeight / 2f);
        Vector3 c = camera.transform.position;
        Host.SetMouse(Camera.ScreenWidth / 2f + (target.x - c.x) / unitsPerPixel, Camera.ScreenHeight / 2f + (target.y - c.y) / unitsPerPixel);
    }

    /// <summary>Walks the player with the axes, in a straight line, to a point.</summary>
    public static void WalkTo(Vector3 target)
    {
        Until(() =>
        {
            Vector3 d = target - Player.transform.position;
            d.z = 0;
            Run(FormattableString.Invariant($"axis {Math.Clamp(d.x, -1, 1)} {Math.Clamp(d.y, -1, 1)}"));
            return d.magnitude < 0.1f;
        }, 2000);
        Run("axis 0 0");
    }

    /// <summary>The centres of the rooms from the start room to the exit, through doors that meet.</summary>
    public static List<Vector3> PathToExit()
    {
        var rooms = Children("RoomContainer").Select(t => t.gameObject).Append(Templates.ogRoom).Where(r => r.activeSelf)
            .GroupBy(r => Cell(r.transform.position)).ToDictionary(g => g.Key, g => string.Concat(g.Select(RoomName)));
        var steps = new[] { ('T', 'B', (0, 1)), ('R', 'L', (1, 0)), ('B', 'T', (0, -1)), ('L', 'R', (-1, 0)) };
        var exit = Cell(Templates.trigger.transform.position);
        var from = new Dictionary<(int, int), (int, int)> { [(0, 0)] = (0, 0) };
        var queue = new Queue<(int, int)>(new[] { (0, 0) });
        while (queue.Count > 0 && !from.ContainsKey(exit))
        {
            var (x, y) = queue.Dequeue();
            foreach (var (door, back, (dx, dy)) in steps)
            {
                var next = (x + dx, y + dy);
                if (rooms[(x, y)].Contains(door) && rooms.TryGetValue(next, out var name) && name.Contains(back) && from.TryAdd(next, (x, y)))
                    queue.Enqueue(next);
            }
        }
        var path = new List<Vector3>();
        for (var c = exit; c != (0, 0); c = from[c]) path.Insert(0, new Vector3(c.Item1 * 16, c.Item2 * 16, 0));
        return path;
    }

    /// <summary>Fights what is in the enemy container: aims at the nearest, shoots every third frame and
    /// circles it at 6 to 10 units. True when none is left, false when the player is gone.</summary>
    public static bool Fight(int cycles)
    {
        for (int i = 0; i < cycles; i++)
        {
            if (!Player) return false;
            var foes = Children("EnemyContainer");
            if (foes.Count == 0) return true;
            Vector3 p = Player.transform.position;
            var foe = foes.OrderBy(f => (f.position - p).magnitude).First().position;
            AimAt(foe);
            Vector3 away = p - foe;
            away.z = 0;
            float r = Math.Max(away.magnitude, 0.01f);
            float k = r < 6 ? 1 : r > 10 ? -1 : 0;
            Run(FormattableString.Invariant($"axis {(-away.y + k * away.x) / r} {(away.x + k * away.y) / r}"), "press Space", "wait 2");
        }
        return false;
    }
}

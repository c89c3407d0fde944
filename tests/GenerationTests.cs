using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GenerationTests
{
    [Theory]
    [InlineData("Tiny", 1)]
    [InlineData("Small", 2)]
    [InlineData("Medium", 3)]
    [InlineData("Large", 4)]
    [InlineData("XL", 5)]
    [InlineData("Massive", 6)]
    public void EachSizeFinishesWithAnExitBesideTheRoomItLeadsTo(string size, int number)
    {
        Play.Dungeon(size, seed: 3);
        Assert.Equal(number, Play.Templates.dungeonSize);
        Assert.False(Play.Menu(2).activeSelf);
        Play.Run("wait 1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("SpawnPoint"));

        var exit = Play.Templates.trigger;
        string door = Play.RoomName(exit).Replace("Exit ", "");
        var (x, y) = Play.Cell(exit.transform.position);
        var (dx, dy, back) = door switch { "T" => (0, 1, "B"), "R" => (1, 0, "L"), "B" => (0, -1, "T"), _ => (-1, 0, "R") };
        var rooms = Play.Children("RoomContainer").Select(t => t.gameObject).Append(Play.Templates.ogRoom);
        Assert.Contains(rooms, r => Play.Cell(r.transform.position) == (x + dx, y + dy) && Play.RoomName(r).Contains(back));
    }

    [Fact]
    public void PlayerWalksThroughTheDoorsToTheExitAndMeetsTheBoss()
    {
        Play.Dungeon("Small", seed: 2);
        Play.Run("press E", "wait 5", "press E", "wait 5");
        var path = Play.PathToExit();
        Assert.NotEmpty(path);
        foreach (var centre in path) Play.WalkTo(centre);
        Play.Run("wait 2");

        Assert.True(Play.Mover.enteredTrigger);
        Assert.Equal("All Walls", Play.RoomName(Play.Children("RoomContainer").Single().gameObject));
        var boss = Play.Children("EnemyContainer").Single();
        Assert.Equal("Boss", boss.gameObject.tag);
        Assert.InRange(boss.position.x, path[^1].x - 6, path[^1].x + 6);
        Assert.InRange(boss.position.y, path[^1].y - 6, path[^1].y + 6);
    }

    static readonly string[] sizes = { null, "Tiny", "Small", "Medium", "Large", "XL", "Massive" };

    [Fact]
    public void RoomListsPerSize()
    {
        var expected = new Dictionary<int, string>
        {
            [1] = "BL RB B",
            [2] = "BL RB B TB BL RB B",
            [3] = "BL RB B TB",
            [4] = "BL RB B TB RBL TBL TRB BL RB B TB",
            [5] = "BL RB B TB RBL TBL TRB",
            [6] = "BL RB B TB RBL TBL TRB TRBL BL RB B TB RBL TBL TRB",
        };
        foreach (var (size, bottom) in expected)
        {
            Play.Boot();
            Play.Run("click Options", "click " + sizes[size], "click Play", "wait 1");
            var t = Play.Templates;
            Assert.Equal(bottom, string.Join(" ", t.bottomRooms.Select(r => r.name)));
            foreach (var (list, door) in new[] { (t.topRooms, 'T'), (t.rightRooms, 'R'), (t.leftRooms, 'L') })
            {
                Assert.Equal(t.bottomRooms.Count, list.Count);
                Assert.All(list, r => Assert.Contains(door, r.name));
            }
        }
    }

    [Fact]
    public void SpawnPointsThatMeetPlaceOneRoomJoiningBothOpenings()
    {
        // openings: 1 needs a bottom door, 2 left, 3 top, 4 right.
        var cases = new[]
        {
            ("Tiny", 1, 4, "RB"), ("Tiny", 1, 2, "BL"), ("Tiny", 2, 3, "TL"), ("Tiny", 3, 4, "TR"),
            ("Tiny", 1, 3, "B"), ("Tiny", 2, 4, "R"), ("Small", 1, 3, "TB"), ("Small", 2, 4, "RL"),
        };
        foreach (var (size, a, b, room) in cases)
        {
            Play.Boot();
            Play.Run("click Options", "click " + size, "click Play", "wait 1");
            var spot = new Vector3(1600, 1600, 0);
            foreach (int opening in new[] { a, b })
            {
                var point = new GameObject("SpawnPoint") { tag = "SpawnPoint" };
                point.transform.position = spot;
                point.AddComponent<BoxCollider2D>().isTrigger = true;
                point.AddComponent<Rigidbody2D>();
                point.AddComponent<RoomSpawner>().openingDirection = opening;
            }
            Play.Run("wait 1");
            var placed = Play.Children("RoomContainer").Where(r => Play.Cell(r.position) == (100, 100)).ToList();
            Assert.Equal(room, Play.RoomName(Assert.Single(placed).gameObject));
        }
    }

    [Fact]
    public void WithoutADeadEndTheDungeonIsRebuiltThenTheExitTakesADeadEndsPlace()
    {
        Play.Boot();
        Play.Run("click Play", "wait 1");
        var t = Play.Templates;
        var deadEnds = new[] { t.bottomRooms[2], t.topRooms[2], t.rightRooms[2], t.leftRooms[2] };
        GameObject Load(string name) => Resources.Load<GameObject>("Rooms/2_Side_Rooms/" + name);
        t.bottomRooms[2] = t.topRooms[2] = Load("TB");
        t.rightRooms[2] = t.leftRooms[2] = Load("RL");

        Play.Until(() => !t.ogRoom.activeSelf, 3000);
        Assert.Contains(Play.Children("RoomContainer"), r => Play.RoomName(r.gameObject) == "TRBL" && Play.Cell(r.position) == (0, 0));
        Assert.Null(t.trigger);

        t.bottomRooms[2] = deadEnds[0];
        t.topRooms[2] = deadEnds[1];
        t.rightRooms[2] = deadEnds[2];
        t.leftRooms[2] = deadEnds[3];
        var deadEndAt = new Dictionary<(int, int), string>();
        Play.Until(() =>
        {
            foreach (var r in Play.Children("RoomContainer").Where(r => Play.RoomName(r.gameObject).Length == 1))
                deadEndAt[Play.Cell(r.position)] = Play.RoomName(r.gameObject);
            return t.trigger;
        }, 3000);
        var exitCell = Play.Cell(t.trigger.transform.position);
        Assert.Equal("Exit " + deadEndAt[exitCell], Play.RoomName(t.trigger));
        Play.Run("wait 1");
        Assert.DoesNotContain(Play.Children("RoomContainer"), r => Play.Cell(r.position) == exitCell && Play.RoomName(r.gameObject).Length == 1);
        Play.Until(() => t.doneSpawning, 3000);
    }
}

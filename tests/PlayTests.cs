/*
 * Plays whole dungeons through Play's helpers and checks what the player meets: movement once
 * loading ends, splitting into clones and joining back, shooting, enemies and the boss, hits,
 * pausing, the scene buttons, repositioning and the camera. Most tests start with Play.Dungeon,
 * which boots with a seed and waits for loading, so layouts and spawns repeat for a given seed and
 * size. Results are read from the containers found by tag, PlayerMove's split and speed, the
 * camera's orthographic size and the audio lines printed to Play.Output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void AxesMoveThePlayerOnceLoaded()
    {
        Play.Boot();
        // Axes held during loading move nothing, so the player stays at the origin until
        // doneSpawning is set.
        Play.Run("click Play", "axis 1 -1", "wait 20");
        Assert.Equal(Vector3.zero, Play.Player.transform.position);
        Play.Until(() => Play.Templates.doneSpawning, 3000);
        // After loading, 51 frames at (1, -1) reach about (5, -5), checked to one decimal place.
        Play.Run("wait 51");
        Assert.Equal(5f, Play.Player.transform.position.x, 1);
        Assert.Equal(-5f, Play.Player.transform.position.y, 1);
    }

    [Fact]
    public void SplittingAndJoiningChangeClonesSpeedAndZoom()
    {
        Play.Dungeon();
        // One split drops speed by 0.3, from 5 to 4.7, adds one smaller clone near the player and
        // widens the camera from 3 to 4.
        Play.Run("press E", "wait 20");
        Assert.Equal(1, Play.Mover.split);
        Assert.Equal(4.7f, Play.Mover.speed, 3);
        var clone = Assert.Single(Play.Children("CloneContainer"));
        Assert.Equal("Clone", clone.gameObject.tag);
        Assert.Equal(0.87f, clone.localScale.x, 3);
        Assert.InRange((clone.position - Play.Player.transform.position).magnitude, 0, 1.5f);
        Assert.Equal(4f, Camera.main.orthographicSize);

        Play.Run("press Q", "wait 20");
        Assert.Equal(0, Play.Mover.split);
        Assert.Equal(5f, Play.Mover.speed, 3);
        Assert.Empty(Play.Children("CloneContainer"));
        Assert.Equal(3f, Camera.main.orthographicSize);
    }

    [Fact]
    public void SpaceShootsTowardsTheMouse()
    {
        Play.Dungeon();
        Play.Run("mouse 480 540", "press Space", "wait 20");
        Assert.Contains("[audio] PlayerShoot plays", Play.Output.ToString());
        var bullet = Assert.Single(Play.Children("BulletContainer"));
        Assert.Equal(0f, bullet.position.x, 3);
        Assert.Equal(2f, bullet.position.y, 1);
        // At split 0 a shot does 30 damage, the first entry of the table in the last test.
        Assert.Equal(30f, bullet.GetComponent<BulletMove>().bulletDamage);
    }

    [Fact]
    public void EnemiesAppearInAnEnteredRoomChaseShootAndDie()
    {
        Play.Dungeon("Small", seed: 3);
        // Two splits first, so the walk is made with three clones.
        Play.Run("press E", "wait 5", "press E", "wait 5");
        foreach (var centre in Play.PathToExit())
        {
            Play.WalkTo(centre);
            // Walking stops in the first room whose enemies have spawned, and Cell maps the player
            // and the enemies to the same 16-unit room cell.
            if (Play.Children("EnemyContainer").Count > 0) break;
        }
        var enemies = Play.Children("EnemyContainer");
        Assert.InRange(enemies.Count, 2, 4);
        var room = Play.Cell(Play.Player.transform.position);
        Assert.All(enemies, e => Assert.Equal(room, Play.Cell(e.position)));

        var enemy = enemies[0];
        float before = (enemy.position - Play.Player.transform.position).magnitude;
        Play.Run("wait 10");
        // Within ten frames the first enemy closes in on the player.
        Assert.True((enemy.position - Play.Player.transform.position).magnitude < before);
        // The player has not fired yet, so a bullet on layer 10 appearing here is taken as an
        // enemy's shot.
        Play.Until(() => Play.Children("BulletContainer").Any(b => b.gameObject.layer == 10), 300);

        // Fight returns true only once the enemy container is empty.
        Assert.True(Play.Fight(1000));
        Assert.Matches(@"Destroyed\d plays", Play.Output.ToString());
    }

    [Fact]
    public void AHitCostsACloneThenThePlayer()
    {
        Play.Dungeon(seed: 6);
        Play.Run("press E", "wait 5");
        var enemyBullet = Resources.Load<GameObject>("Prefabs/EnemyBullet");
        // A bullet placed on the player hits within two frames; with one clone out, the clone is
        // lost instead, and split and speed go back to 0 and 5.
        Object.Instantiate(enemyBullet, Play.Player.transform.position, Quaternion.identity);
        Play.Run("wait 2");
        Assert.Empty(Play.Children("CloneContainer"));
        Assert.True(Play.Player);
        Assert.Contains("[audio] Hurt plays", Play.Output.ToString());
        Assert.Equal(0, Play.Mover.split);
        Assert.Equal(5f, Play.Mover.speed, 3);

        // Clones lost after a hit, here all three to one join, still put split and speed back.
        Play.Run("press E", "wait 5", "press E", "wait 5", "press Q", "wait 5");
        Assert.Empty(Play.Children("CloneContainer"));
        Assert.Equal(0, Play.Mover.split);
        Assert.Equal(5f, Play.Mover.speed, 3);

        // A hit on a clone takes it off the player's split too.
        Play.Run("press E", "wait 5", "press E", "wait 5");
        // The farthest clone is picked so the bullet lands on it rather than on the player, and
        // split then falls from 2 to 1.
        var clone = Play.Children("CloneContainer").OrderByDescending(c => (c.position - Play.Player.transform.position).magnitude).First();
        Object.Instantiate(enemyBullet, clone.position, Quaternion.identity);
        Play.Run("wait 2");
        Assert.Equal(1, Play.Mover.split);
        Assert.Equal(4.7f, Play.Mover.speed, 3);

        Play.Run("press Q", "wait 5");
        // With no clones left the hit destroys the player and opens the menu at index 3.
        Object.Instantiate(enemyBullet, Play.Player.transform.position, Quaternion.identity);
        Play.Run("wait 2");
        Assert.False(Play.Player);
        Assert.True(Play.Menu(3).activeSelf);
        Assert.Contains("[audio] PlayerDestroyed plays", Play.Output.ToString());
    }

    [Fact]
    public void TheBossSplitsThreeTimesThenDiesAndTheBetweenRoomsMenuOpens()
    {
        Play.Dungeon("Small", seed: 2);
        Play.Run("press E", "wait 5", "press E", "wait 5");
        foreach (var centre in Play.PathToExit()) Play.WalkTo(centre);
        Play.Run("wait 2");
        // The path ends in the boss room, where the boss is the only enemy.
        var boss = Play.Children("EnemyContainer").Single().GetComponent<Boss>();
        Assert.Equal(2.5f, boss.transform.localScale.x);

        // Each life ends in a split until the third; then the boss is destroyed.
        for (int split = 1; split <= 3; split++)
        {
            // Zeroing health makes the boss split on the next frame: for split 1, 2 and 3 its
            // scale is 2.0, 1.5 and 1.0, its mass 7, 4 and 1, and its health refills to between
            // 110 and 100 + 79 × split.
            boss.health = 0;
            Play.Run("wait 1");
            Assert.Equal(split + 1, Play.Children("EnemyContainer").Count);
            Assert.Equal(2.5f - 0.5f * split, boss.transform.localScale.x, 3);
            Assert.Equal(10 - 3 * split, boss.GetComponent<Rigidbody2D>().mass);
            Assert.InRange(boss.health, 110, 100 + 79 * split);
        }
        boss.health = 0;
        Play.Run("wait 1");
        // The fourth death destroys it, leaving the three enemies it split off.
        Assert.False(boss);
        Assert.Equal(3, Play.Children("EnemyContainer").Count);

        Assert.True(Play.Fight(3000));
        Play.Run("wait 1");
        Assert.Equal(15, System.Text.RegularExpressions.Regex.Matches(Play.Output.ToString(), @"Destroyed\d plays").Count);
        // Clearing the boss room opens the menu at index 1 and starts a new dungeon, so
        // doneSpawning is false again.
        Assert.True(Play.Menu(1).activeSelf);
        Assert.False(Play.Templates.doneSpawning);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play.Dungeon("Medium");
        Play.Run("press Escape");
        Assert.True(Play.Menu(0).activeSelf);
        Assert.Equal("Current Dungeon Size: Medium", Play.Menu(0).GetComponentInChildren<Text>().text);
        // PlayerMove reads the pause in Update, so the next physics step still moves once.
        Play.Run("axis 1 0", "wait 1");
        float x = Play.Player.transform.position.x;
        Play.Run("wait 20");
        // While paused, twenty more frames leave x unchanged.
        Assert.Equal(x, Play.Player.transform.position.x);

        Play.Run("press Escape", "wait 20");
        Assert.False(Play.Menu(0).activeSelf);
        Assert.True(Play.Templates.doneSpawning);
        // Resuming hides the pause menu, and the held axis moves the player on.
        Assert.True(Play.Player.transform.position.x > 1);
    }

    [Fact]
    public void RestartMenuAndQuitButtons()
    {
        Play.Dungeon("XL");
        var oldPlayer = Play.Player;
        Play.Run("press Escape", "click Restart");
        // Restart destroys the player and reloads Game behind the loading menu, keeping XL as size
        // 5.
        Assert.False(oldPlayer);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(Play.Menu(2).activeSelf);
        Assert.Equal(5, Play.Templates.dungeonSize);

        Play.Run("press Escape", "click Menu", "click Options");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal("XL", Selectable.selected.name);

        Play.Run("click Play", "press Escape", "click Quit", "wait 5");
        Assert.True(Host.HasQuit);
        // Carriage returns are dropped so the check does not depend on CRLF line endings.
        Assert.EndsWith("[application] quit\nQuit", Play.Output.ToString().Trim().Replace("\r", ""));
    }

    [Fact]
    public void ResetPositionOnRegenPutsThePlayerThereAndTheClonesAround()
    {
        Play.Dungeon();
        // Two splits leave three clones, where a single split leaves one.
        Play.Run("press E", "wait 5", "press E", "wait 5");
        var spot = new Vector3(32, -16, 0);
        Play.Mover.ResetPositionOnRegen(spot);
        Assert.Equal(spot, Play.Player.transform.position);
        var clones = Play.Children("CloneContainer");
        Assert.Equal(3, clones.Count);
        // Clones are placed within 2.9 units of the new spot.
        Assert.All(clones, c => Assert.InRange((c.position - spot).magnitude, 0, 2.9f));
    }

    [Fact]
    public void CameraRestartFollowsANewPlayer()
    {
        Play.Dungeon();
        Object.Destroy(Play.Player);
        Play.Run("wait 1");
        var player = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Player"), new Vector3(10, 20, 0), Quaternion.identity);
        Play.Run("wait 2");
        // The camera does not pick up a new player by itself; restart makes it follow one, keeping
        // its z of -20.
        Assert.NotEqual(10f, Camera.main.transform.position.x);

        Camera.main.GetComponent<CameraController>().restart();
        Play.Run("wait 1");
        Assert.Equal(new Vector3(10, 20, -20), Camera.main.transform.position);
    }

    [Fact]
    public void BulletDamageAndCameraSizeFollowTheSplit()
    {
        Play.Dungeon();
        float[] damage = { 30, 20, 10, 7, 4, 1, 0.5f, 0.2f };
        for (int split = 0; split <= 8; split++)
        {
            // Split stops at 7, so an eighth press of E changes nothing: speed bottoms out at 5 -
            // 0.3 × 7 = 2.9 and the camera size at 10.
            int expected = System.Math.Min(split, 7);
            Assert.Equal(expected, Play.Mover.split);
            Assert.Equal(5 - 0.3f * expected, Play.Mover.speed, 3);
            Assert.Equal(3f + expected, Camera.main.orthographicSize);
            Play.Run("press Space", "wait 1");
            // Mover.shot holds the bullet just fired, and its damage falls with the split along
            // the table.
            Assert.Equal(damage[expected], Play.Mover.shot.GetComponent<BulletMove>().bulletDamage);
            Play.Run("press E", "wait 12");
        }
    }
}

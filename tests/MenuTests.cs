/*
 * Plays the menu as a player would, through Play's typed commands, and checks the dungeon size
 * picked in Options, the music and sound toggles and how they are kept, what clicking Play loads
 * first, and the title player's shots. Results come from selected UI, scene objects and the audio
 * lines collected in Play.Output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OptionsChooseTheSizeAndSilenceMusicAndSound()
    {
        Play.Boot();
        Play.Run("click Options", "click Large");
        // The highlighted option carries the size's name, so this shows the click on Large took.
        Assert.Equal("Large", Selectable.selected.name);
        Play.Run("click Music", "click Sound");
        Assert.Contains("[audio] MenuMusic stops", Play.Output.ToString());

        Play.Run("click Play");
        // Loading runs over frames, and Until fails the test if it has not finished within 3000.
        Play.Until(() => Play.Templates.doneSpawning, 3000);
        Play.Run("press Space", "wait 1");
        // Large gives dungeonSize 4, where Tiny gives 1 and XL gives 5.
        Assert.Equal(4, Play.Templates.dungeonSize);
        // With sound off the shot still happens, leaving one bullet, but no PlayerShoot line is
        // printed, and with music off MainMusic never starts.
        Assert.Equal(1, Play.Container("BulletContainer").childCount);
        string output = Play.Output.ToString();
        Assert.DoesNotContain("MainMusic plays", output);
        Assert.DoesNotContain("PlayerShoot", output);

        // The saved choices come back when the menu opens again.
        Play.Run("press Escape", "click Menu", "click Options");
        Assert.Equal("Large", Selectable.selected.name);
        var info = Object.FindObjectOfType<MainMenuPassInfo>();
        Assert.False(info.music.isOn);
        Assert.False(info.sound.isOn);
    }

    [Fact]
    public void FirstRunPlaysMusicAndPlayAloneLoadsATinyDungeon()
    {
        Play.Boot();
        Play.Run("wait 1");
        Assert.Contains("[audio] MenuMusic plays", Play.Output.ToString());
        Play.Run("click Options");
        Assert.Equal("Tiny", Selectable.selected.name);
        Assert.True(Object.FindObjectOfType<MainMenuPassInfo>().music.isOn);
        Play.Run("click Music");
        // Trim drops the final newline, so EndsWith shows the stop line is the last one printed.
        Assert.EndsWith("[audio] MenuMusic stops", Play.Output.ToString().Trim());
        Play.Run("click Music");
        Assert.EndsWith("[audio] MenuMusic plays", Play.Output.ToString().Trim());

        // A fresh boot, then Play with no visit to Options, must load size 1 and start MainMusic.
        Play.Boot();
        Play.Run("click Play");
        Play.Until(() => Play.Templates.doneSpawning, 3000);
        Assert.Equal(1, Play.Templates.dungeonSize);
        Assert.Contains("[audio] MainMusic plays", Play.Output.ToString());
    }

    [Fact]
    public void PlayStartsTheGameSceneBehindTheLoadingScreen()
    {
        Play.Boot();
        Play.Run("click Play");
        // Straight after the click the Game scene is active but still loading: no title player,
        // the menu at index 2 showing and doneSpawning false.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("PlayerTN"));
        Assert.True(Play.Menu(2).activeSelf);
        Assert.False(Play.Templates.doneSpawning);
        Assert.Contains("[audio] MenuMusic stops", Play.Output.ToString());
    }

    [Fact]
    public void TitlePlayerShootsEachNextDirectionAndTheBulletComesBack()
    {
        Play.Boot();
        var playerTN = GameObject.Find("PlayerTN");
        // Offsets are in steps of 0.2 units after nine frames, and the seventh equals the first,
        // so the directions repeat after six shots.
        var expected = new[] { (-1, 2), (-1, -2), (1, 2), (2, -1), (0, -2), (4, 3), (-1, 2) };
        foreach (var (x, y) in expected)
        {
            Play.Run("click PlayerTN", "wait 9");
            var bullet = playerTN.GetComponentInChildren<BulletMoveTN>();
            Assert.True(bullet.enabled);
            Vector3 moved = bullet.transform.position - playerTN.transform.position;
            Assert.Equal(x, moved.x / 0.2f, 2);
            Assert.Equal(y, moved.y / 0.2f, 2);

            // A finished bullet is disabled and put back under the player at its exact position,
            // ready for the next click.
            Play.Until(() => !playerTN.GetComponentInChildren<BulletMoveTN>().enabled, 200);
            bullet = playerTN.GetComponentInChildren<BulletMoveTN>();
            Assert.Equal(playerTN.transform.position, bullet.transform.position);
            Assert.Equal(playerTN.transform, bullet.transform.parent);
        }
    }
}

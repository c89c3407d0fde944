using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Menu options kept in PlayerPrefs: dungeonSize 1 to 6, and music and sound flags where 1 means
/// off and 2 or an unset 0 means on.
/// </summary>
public class MainMenuPassInfo : MonoBehaviour
{
    public Button tinyButton, smallButton, mediumButton, largeButton, xlButton, massiveButton;
    public Toggle music, sound;
    private int dungeonSize = 1;
    private bool toggledSound = true;
    private bool toggledMusic = true;
    public bool optionsOpened;
    private int playMusic;
    private int playSound;

    //Determines the size of the room when generating in game
    public void Tiny()
    {
        dungeonSize = 1;
    }

    public void Small()
    {
        dungeonSize = 2;
    }

    public void Medium()
    {
        dungeonSize = 3;
    }

    public void Large()
    {
        dungeonSize = 4;
    }

    public void XL()
    {
        dungeonSize = 5;
    }

    public void Massive()
    {
        dungeonSize = 6;
    }

    //Toggles music and sound pause
    public void ToggledMusic()
    {
        // Ignored while OptionsOpen is syncing the toggles, because setting Toggle.isOn fires its
        // value-changed event and would flip the flag again.
        if (!optionsOpened)
        {
            if (toggledMusic == true)
            {
                playMusic = 1;
                toggledMusic = false;
            }
            else
            {
                playMusic = 2;
                toggledMusic = true;
            }
        }
    }

    public void ToggledSound()
    {
        if (!optionsOpened)
        {
            if (toggledSound == true)
            {
                playSound = 1;
                toggledSound = false;
            }
            else
            {
                playSound = 2;
                toggledSound = true;
            }
        }
    }

    //When disabling
    private void OnDisable()
    {
        //Dungeon Size
        PlayerPrefs.SetInt("dungeonSize", dungeonSize);

        //Sound
        PlayerPrefs.SetInt("doPlayMusic", playMusic);
        // OnDisable also runs when the scene unloads, so these are the values saved on leaving the
        // menu.
        PlayerPrefs.SetInt("doPlaySound", playSound);
    }

    //When enabling
    private void OnEnable()
    {
        //Dungeon Size
        dungeonSize = PlayerPrefs.GetInt("dungeonSize", 1);

        //Sound
        playMusic = PlayerPrefs.GetInt("doPlayMusic");
        // A missing dungeonSize reads as 1 (Tiny), so the first run saves a size that fills the
        // room lists; a missing sound setting reads as 0.
        playSound = PlayerPrefs.GetInt("doPlaySound");

        //Music bool
        if (playMusic == 1)
        {
            // Only 1 turns music off; 2 and the unset 0 both leave it on.
            toggledMusic = false;
        }
        else if (playMusic == 2)
        {
            toggledMusic = true;
        }
        else
        {
            toggledMusic = true;
        }

        //Sound bool
        if (playSound == 1)
        {
            toggledSound = false;
        }
        else if (playSound == 2)
        {
            toggledSound = true;
        }
        else
        {
            toggledSound = true;
        }
    }

    /// <summary>
    /// Highlights the saved size and turns toggles off where needed; it never turns them on, so it
    /// relies on the toggles defaulting to on.
    /// </summary>
    public void OptionsOpen()
    {
        optionsOpened = true;
        //Highlights the chosen button and deselects the rest
        if (dungeonSize == 1)
        {
            tinyButton.Select();
        }
        else if (dungeonSize == 2)
        {
            smallButton.Select();
        }
        else if (dungeonSize == 3)
        {
            mediumButton.Select();
        }
        else if (dungeonSize == 4)
        {
            largeButton.Select();
        }
        else if (dungeonSize == 5)
        {
            xlButton.Select();
        }
        else if (dungeonSize == 6)
        {
            massiveButton.Select();
        }
        else
        {
            tinyButton.Select();
        }

        //Marks if either music or sound should be playing
        if(toggledMusic == false)
        {
            music.isOn = false;
        }
        if (toggledSound == false)
        {
            sound.isOn = false;
        }
        // Cleared after the isOn writes so later clicks by the user count again.
        optionsOpened = false;
    }
}

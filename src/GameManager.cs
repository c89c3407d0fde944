/*
 * Handles the pause menu and starts, restarts and quits the game. Pressing Escape in the scene at
 * build index 1 opens the pause menu, shows the dungeon size label and pauses both the rooms and
 * the player. Pressing Escape again hides the menu and unpauses only RoomTemplates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject templates;
    public GameObject player;

    public Text dungeonSizeTxt;
    private string dungeonSize;

    private void Update()
    {
        //Opens up a pause menu when pressing escape while in the game
        if (Input.GetKeyDown(KeyCode.Escape) && SceneManager.GetActiveScene() == SceneManager.GetSceneByBuildIndex(1))
        {
            if (pauseMenu.activeSelf == false)
            {
                // Sizes 1 to 6 map to labels. Any other value leaves the previous label, which
                // before the first match is null and prints as an empty name.
                if (templates.GetComponent<RoomTemplates>().dungeonSize == 1)
                {
                    dungeonSize = "Tiny";
                }
                if (templates.GetComponent<RoomTemplates>().dungeonSize == 2)
                {
                    dungeonSize = "Small";
                }
                if (templates.GetComponent<RoomTemplates>().dungeonSize == 3)
                {
                    dungeonSize = "Medium";
                }
                if (templates.GetComponent<RoomTemplates>().dungeonSize == 4)
                {
                    dungeonSize = "Large";
                }
                if (templates.GetComponent<RoomTemplates>().dungeonSize == 5)
                {
                    dungeonSize = "XL";
                }
                if (templates.GetComponent<RoomTemplates>().dungeonSize == 6)
                {
                    dungeonSize = "Massive";
                }

                dungeonSizeTxt.text = "Current Dungeon Size: " + dungeonSize;
                pauseMenu.SetActive(true);
                templates.GetComponent<RoomTemplates>().Paused();
                player.GetComponent<PlayerMove>().Paused();
            }
            else
            {
                pauseMenu.SetActive(false);
                templates.GetComponent<RoomTemplates>().UnPause();
            }
        }
    }

    //Starts Game
    public void StartGame()
    {
        // Loads the scene that follows the active one in build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    //Restarts game by reloading the current scene
    public void Restart()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // Reloading the active scene by name restarts every object in it.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    //Close Game
    public void Quit()
    {
        Application.Quit();
    }
}

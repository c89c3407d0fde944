/*
 * Quits the application, or saves the RoomTemplates dungeonSize to PlayerPrefs and loads the scene
 * one build index before the active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitButton : MonoBehaviour
{
    public GameObject templates;

    public void quit()
    {
        Application.Quit();
        Debug.Log("Quit");
    }

    public void ReturnToMenu()
    {
        int dungeonSize = templates.GetComponent<RoomTemplates>().dungeonSize;
        PlayerPrefs.SetInt("dungeonSize", dungeonSize);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
}

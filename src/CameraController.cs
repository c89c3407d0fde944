/*
 * Keeps the camera 20 units behind the player and copies the player's split count. Each time that
 * count changes, it eases the orthographic size toward 3 plus the count.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Camera cam;
    public float zoomSpeed = 5f;
    private float startSize = 3;
    private float endSize = 3;

    public int split;
    private GameObject player;
    private int difSplit;
    private float t = 0;
    bool once = false;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (player)
        {
            transform.position = player.transform.position + new Vector3(0, 0, -20);
            split = player.GetComponent<PlayerMove>().split;
            // A changed count re-arms the one-time size step below and restarts the ease from t =
            // 0.
            if (difSplit != split)
            {
                once = false;
                t = 0;
            }

            difSplit = split;
        }


        // Only one branch runs per change: it takes the old target as the start and sets the new
        // one. Example: going from split 1 to 2 eases the size from 4 to 5.
        if(split == 0 && !once)
        {
            startSize = endSize;
            endSize = 3f;
            once = true;
        }

        if (split == 1 && !once)
        {
            startSize = endSize;
            endSize = 4f;
            once = true;
        }

        if (split == 2 && !once)
        {
            startSize = endSize;
            endSize = 5f;
            once = true;
        }

        if (split == 3 && !once)
        {
            startSize = endSize;
            endSize = 6f;
            once = true;
        }

        if (split == 4 && !once)
        {
            startSize = endSize;
            endSize = 7f;
            once = true;
        }

        if (split == 5 && !once)
        {
            startSize = endSize;
            endSize = 8f;
            once = true;
        }

        if (split == 6 && !once)
        {
            startSize = endSize;
            endSize = 9f;
            once = true;
        }

        if (split == 7 && !once)
        {
            startSize = endSize;
            endSize = 10f;
            once = true;
        }

        // Mathf.Lerp clamps t to the range 0 to 1. With zoomSpeed 5 the zoom finishes in 0.2
        // seconds and then holds.
        t += Time.deltaTime * zoomSpeed;
        cam.orthographicSize = Mathf.Lerp(startSize, endSize, t);
    }

    /// <summary>
    /// Finds the Player-tagged object again, because Update stops following once the held reference
    /// becomes false.
    /// </summary>
    public void restart()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }
}

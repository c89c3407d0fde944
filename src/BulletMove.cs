/*
 * Moves the player's bullet along its local right once generation is done. It sets the bullet's
 * damage from the split count that CameraController copies from PlayerMove. Enemy and Boss read
 * bulletDamage from the player's newest shot.
 */
using UnityEngine;

public class BulletMove : MonoBehaviour
{
    public float speed = 5f;
    public float bulletDamage;

    //Number of splits
    [SerializeField]
    private int split;

    private bool done;
    private GameObject templates;

    private void Start()
    {
        templates = GameObject.FindGameObjectWithTag("Rooms");
    }

    //When done generating
    void Update()
    {
        done = templates.GetComponent<RoomTemplates>().doneSpawning;

        if (done)
        {
            //Grabbing the split number
            split = Camera.main.GetComponent<CameraController>().split;

            //Moving
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        }

        //Damage check
        if (split == 0)
        {
            // Damage falls as the split count rises, from 30 at 0 down to 0.2 at 7. Any other
            // value keeps the last damage set. This table runs every frame, even before generation
            // is done.
            bulletDamage = 30f;
        }
        if (split == 1)
        {
            bulletDamage = 20f;
        }
        if (split == 2)
        {
            bulletDamage = 10f;
        }
        if (split == 3)
        {
            bulletDamage = 7f;
        }
        if (split == 4)
        {
            bulletDamage = 4f;
        }
        if (split == 5)
        {
            bulletDamage = 1f;
        }
        if (split == 6)
        {
            bulletDamage = 0.5f;
        }
        if (split == 7)
        {
            bulletDamage = 0.2f;
        }
    }

    //Destroys either on use or collision
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.layer == 8)
        {
            Destroy(gameObject);
        }
        if(other.gameObject.layer == 9)
        {
            Destroy(gameObject);
        }
    }
}

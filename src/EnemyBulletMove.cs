/*
 * Moves an enemy bullet along its local right at speed units per second, but only once room
 * generation reports done. The bullet is destroyed on contact with layer 6 or layer 9.
 */
using UnityEngine;

public class EnemyBulletMove : MonoBehaviour
{
    public float speed = 5f;

    private GameObject templates;
    private bool done;

    private void Start()
    {
        templates = GameObject.FindGameObjectWithTag("Rooms");
    }

    // Update is called once per frame
    void Update()
    {
        done = templates.GetComponent<RoomTemplates>().doneSpawning;
        if (done)
        {
            //Moving
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        }
    }

    //Destroys either on use or collision
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.layer == 6)
        {
            Destroy(gameObject);
        }

        if (other.gameObject.layer == 9)
        {
            Destroy(gameObject);
        }
    }
}

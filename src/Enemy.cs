/*
 * Drives a regular enemy. After generation is done it turns toward a random clone or the player,
 * moves forward and shoots on its own random interval. Damage is copied from the player's newest
 * bullet and taken on each layer 7 collision. At zero health it plays one of three destroyed
 * sounds and removes itself.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float health = 100;
    public float speed = 1f;

    public GameObject player;
    public GameObject enemyBullet;
    public GameObject bulletContainer;
    public GameObject cloneContainer;
    public GameObject shot;

    private GameObject bullet;
    private GameObject templates;

    private float bulletDamage;
    private float timer;
    private float shootFrequency;

    private bool done;

    private AudioManager audioClip;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        // Each enemy gets its own float interval between 0.2 and 5 seconds, so a spawned group
        // does not fire in step.
        shootFrequency = Random.Range(.2f, 5f);
        cloneContainer = GameObject.FindGameObjectWithTag("CloneContainer");
        player = GameObject.FindGameObjectWithTag("Player");
        bulletContainer = GameObject.FindGameObjectWithTag("BulletContainer");
        templates = GameObject.FindGameObjectWithTag("Rooms");

        audioClip = FindObjectOfType<AudioManager>();

        // The integer Range excludes its top, so starting health is 50 to 149; this replaces the
        // inspector value.
        health = Random.Range(50, 150);
    }

    // Update is called once per frame
    void Update()
    {
        done = templates.GetComponent<RoomTemplates>().doneSpawning;

        //When done generating
        if (done)
        {
            //Changing the rotation
            Vector3 dir;

            if (cloneContainer.transform.childCount > 0)
            {
                // The clone to aim at is rolled again every frame.
                int index = Random.Range(0, cloneContainer.transform.childCount);
                dir = cloneContainer.transform.GetChild(index).gameObject.transform.position - transform.position;
            }
            else
            {
                dir = player.transform.position - transform.position;
            }

            dir.Normalize();

            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);

            //Moving
            transform.Translate(Vector2.right * Time.deltaTime * speed);

            //Shooting
            timer += 1 * Time.deltaTime;
            if (timer >= shootFrequency)
            {
                timer = 0;
                shot = Instantiate(enemyBullet, transform.position, Quaternion.Euler(0f, 0f, angle));
                shot.transform.parent = bulletContainer.transform;
            }
        }

        //Wait until bullet is shot and then checks it's damage
        bullet = player.GetComponent<PlayerMove>().shot;
        // Until the player fires, shot is null and the cached damage stays 0, so early hits do
        // nothing.
        if (bullet != null)
        {
            bulletDamage = bullet.GetComponent<BulletMove>().bulletDamage;
        }

        //Checks if health is smaller than 0
        if (health <= 0)
        {
            // Range(1, 4) yields 1, 2 or 3 and picks one of three sound names.
            int ran = Random.Range(1, 4);
            audioClip.PlaySound("Destroyed" + ran);
            Destroy(gameObject);
        }
    }

    //When colliding with an object
    void OnCollisionEnter2D(Collision2D other)
    {
        //When it is hit with a bullet
        if (other.gameObject.layer == 7)
        {
            audioClip.PlaySound("Hit");
            health = health - bulletDamage;
        }
    }
}

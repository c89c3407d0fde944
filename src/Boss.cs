/*
 * Drives a boss that, once room generation reports done, turns toward a random clone or the
 * player, moves forward and fires on a timer. Each time its health runs out it may split into a
 * copy of itself. Damage comes from the player's latest bullet and is taken on each layer 7
 * collision. The split counter decides each death: the first three heal it and spawn a clone, and
 * the fourth removes it.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public float health = 100;
    public float speed = 1f;

    public GameObject enemyBullet;
    public GameObject shot;
    public GameObject boss;

    private GameObject bullet;
    private GameObject player;
    private GameObject bulletContainer;
    private GameObject cloneContainer;
    private GameObject enemyContainer;
    private GameObject templates;

    /// <summary>
    /// Copied from the player's newest shot every frame, so a hit deals whatever damage that bullet
    /// last computed.
    /// </summary>
    private float bulletDamage;

    private float timer;
    private float shootFrequency;

    private float maxHealth;
    [SerializeField]
    private float split;

    private bool done;

    private AudioManager audioClip;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        shootFrequency = 2f;

        cloneContainer = GameObject.FindGameObjectWithTag("CloneContainer");
        player = GameObject.FindGameObjectWithTag("Player");
        bulletContainer = GameObject.FindGameObjectWithTag("BulletContainer");
        enemyContainer = GameObject.FindGameObjectWithTag("EnemyContainer");
        templates = GameObject.FindGameObjectWithTag("Rooms");

        audioClip = FindObjectOfType<AudioManager>();

        maxHealth = health;
    }

    // Update is called once per frame
    void Update()
    {
        done = templates.GetComponent<RoomTemplates>().doneSpawning;

        //When done being built
        if (done)
        {
            //Changing the rotation when facing the player
            Vector3 dir;

            if (cloneContainer.transform.childCount > 0)
            {
                // A random clone is picked again every frame, so with several clones the aim can
                // switch between frames; with none, the player is the target.
                int index = Random.Range(0, cloneContainer.transform.childCount);
                dir = cloneContainer.transform.GetChild(index).gameObject.transform.position - transform.position;
            }
            else
            {
                dir = player.transform.position - transform.position;
            }

            dir.Normalize();

            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // Translate works in local space, so this rotation is what makes the forward move head
            // toward the target.
            transform.rotation = Quaternion.Euler(0f, 0f, angle);

            //Moving towards the player
            transform.Translate(Vector2.right * Time.deltaTime * speed);

            //Shooting
            timer += 1 * Time.deltaTime;
            // With the starting interval of 2 seconds, a shot fires once the timer reaches 2 and
            // the timer restarts at 0. Each split can lower the interval by 0.4.
            if (timer >= shootFrequency)
            {
                timer = 0;
                shot = Instantiate(enemyBullet, transform.position, Quaternion.Euler(0f, 0f, angle));
                shot.transform.parent = bulletContainer.transform;
            }
        }

        //Wait until bullet is shot and then checks it's damage
        bullet = player.GetComponent<PlayerMove>().shot;
        // The player's shot stays null until the player fires, so until then bulletDamage stays at
        // its default of 0.
        if (bullet != null)
        {
            bulletDamage = bullet.GetComponent<BulletMove>().bulletDamage;
        }

        //Checks if health is smaller than 0
        if (health <= 0)
        {
            splitting();
        }
    }

    private void splitting()
    {
        // split is serialized, so a clone starts from the count already raised here. Example: at
        // split 0 the first death makes it 1, heals and clones; a death at split 3 makes it 4 and
        // destroys the boss.
        split++;
        if (split <= 3)
        {
            int ran = Random.Range(1, 4);
            audioClip.PlaySound("Destroyed" + ran);

            // The integer Range excludes its upper bound, so max health rises by 10 to 79. Health
            // and speed are set before the copy is made, so the clone starts with both.
            maxHealth += Random.Range(10, 80);
            health = maxHealth;

            speed = speed - 0.3f;

            GameObject clone = Instantiate(gameObject, new Vector3(Random.Range(transform.position.x - 1f, transform.position.x + 1f), Random.Range(transform.position.y - 1f, transform.position.y + 1f), 0), Quaternion.identity, enemyContainer.transform);
            // Mass drops by 3 and the shot interval by 0.4 only while mass is at least 1. Example:
            // mass 5 becomes 2, then -1, and after that neither value changes again.
            if (gameObject.GetComponent<Rigidbody2D>().mass >= 1)
            {
                gameObject.GetComponent<Rigidbody2D>().mass = gameObject.GetComponent<Rigidbody2D>().mass - 3f;
                shootFrequency = shootFrequency - 0.4f;
            }

            // While this object's x scale is at least 0.3, the object referenced by boss and the
            // new clone each shrink by 0.5 on x and y.
            if (gameObject.transform.localScale.x >= 0.3f)
            {
                boss.transform.localScale = boss.transform.localScale - new Vector3(0.5f,0.5f, 0);
                clone.transform.localScale = clone.transform.localScale - new Vector3(0.5f, 0.5f, 0);
            }
        }
        else
        {
            int ran = Random.Range(1, 4);
            audioClip.PlaySound("Destroyed" + ran);
            Destroy(gameObject);
        }
    }

    public void spawn()
    {
        templates = GameObject.FindGameObjectWithTag("Rooms");
        enemyContainer = GameObject.FindGameObjectWithTag("EnemyContainer");

        // Picks a point in a 12 by 12 square centred on the trigger's local position. Example: a
        // trigger at (10, 4) gives x from 4 to 16 and y from -2 to 10.
        float minX = templates.GetComponent<RoomTemplates>().trigger.transform.localPosition.x - 6f;
        float maxX = templates.GetComponent<RoomTemplates>().trigger.transform.localPosition.x + 6f;
        float maxY = templates.GetComponent<RoomTemplates>().trigger.transform.localPosition.y + 6f;
        float minY = templates.GetComponent<RoomTemplates>().trigger.transform.localPosition.y - 6f;

        Instantiate(boss, new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0), Quaternion.identity, enemyContainer.transform);
    }

    //When colliding with an object
    void OnCollisionEnter2D(Collision2D other)
    {
        //When it is hit with a bullet
        if (other.gameObject.layer == 7)
        {
            audioClip.PlaySound("Hit");
            // Only subtracts the cached damage; the health check in Update starts splitting on the
            // next frame.
            health = health - bulletDamage;
        }
    }
}

/*
 * Runs the player: Update reads keys into a pending clone request, and FixedUpdate moves the body
 * and carries out that request. The script also runs on objects not tagged Player, and the
 * collision code treats those as clones; any hit removes one clone, and a hit with no clones ends
 * the run. Spawn triggers may place enemies, and End clears them. Once RoomTemplates reports its
 * trigger entered and no enemies remain, the next room is set up and the between-rooms menu opens.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public GameObject cloner;
    public GameObject bullet;
    public GameObject shot;
    public GameObject enemy;
    public GameObject boss;

    /// <summary>
    /// Count of clones as tracked by the player, capped at 7. CameraController and BulletMove read
    /// it to set zoom and damage.
    /// </summary>
    public int split;
    public bool enteredTrigger;

    public float speed = 1f;
    private GameObject cloneContainer;
    private GameObject bulletContainer;
    private GameObject enemyContainer;
    private GameObject templates;
    private GameObject deathMenu;
    private GameObject betweenMenu;
    
    [SerializeField]
    private float startSpeed;
    /// <summary>
    /// Pending request set in Update: 1 asks for a new clone and -1 asks to remove one. FixedUpdate
    /// consumes it and puts it back to 0.
    /// </summary>
    private float splits;
    
    private Rigidbody2D rb;

    /// <summary>
    /// Marks a physics step in which a hit already lowered split; FixedUpdate clears it after its
    /// checks.
    /// </summary>
    [SerializeField]
    private bool destroyed;

    //Bounds of the trigger collider
    private float leftBound;
    private float rightBound;
    private float topBound;
    private float bottomBound;
    private Vector3 enemySpawnRange;

    //When the game is done generating
    private bool done;

    //The percentage chance an enemy will spawn in a room
    private int randomNum;

    private AudioManager audioClip;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Only the Player-tagged object records its starting speed. Update clamps speed to this
        // value, and FixedUpdate restores it when every clone is gone.
        if (gameObject.tag == "Player")
        {
            startSpeed = speed;
        }
        templates = GameObject.FindGameObjectWithTag("Rooms");
        cloneContainer = GameObject.FindGameObjectWithTag("CloneContainer");
        bulletContainer = GameObject.FindGameObjectWithTag("BulletContainer");
        enemyContainer = GameObject.FindGameObjectWithTag("EnemyContainer");

        audioClip = FindObjectOfType<AudioManager>();
    }

    private void FixedUpdate()
    {
        if(done == true)
        {
            //Moving
            float hor = Input.GetAxis("Horizontal") * Time.fixedDeltaTime * speed;
            float ver = Input.GetAxis("Vertical") * Time.fixedDeltaTime * speed;

            // Input is scaled by the fixed step and speed. Example: full right input at speed 1
            // with a 0.02 step moves 0.02 units per physics step.
            Vector2 pos = rb.position + Vector2.right * hor + Vector2.up * ver;

            rb.MovePosition(pos);

            //Cloning the player along with spawning rooms
            if (split < 7 && splits > 0)
            {
                // A request at or past 7 clones is dropped rather than kept for later.
                splitting();
            }
            else if(split >= 7 && splits > 0)
            {
                splits = 0;
            }

            //Removing the clones
            if (splits < 0)
            {
                splits = 0;
                // The request is cleared even when no clone exists, so pressing Q with no clones
                // does nothing.
                if (cloneContainer.transform.childCount > 0)
                {
                    int index = Random.Range(0, cloneContainer.transform.childCount);
                    Destroy(cloneContainer.transform.GetChild(index).gameObject);
                    split -= 1;
                    speed = speed + 0.3f;
                }
            }

            //If there are any clones or player left
            if (split > 0 && cloneContainer.transform.childCount == 0 && destroyed == false)
            {
                // Losing every clone puts split and speed back to their base values, except in the
                // physics step right after a hit, which has already taken its clone off split.
                split = 0;
                speed = startSpeed;
            }
            destroyed = false;
        }
    }

    private void splitting()
    {
        //Cloning the player
        splits = 0;
        // Each clone costs 0.3 speed. Example: split 0 at speed 1 becomes split 1 at speed 0.7.
        split += 1;
        speed = speed - 0.3f;
        // The clone appears within one unit of the cloner on each axis.
        var clone = Instantiate(cloner, new Vector3(Random.Range(cloner.transform.position.x - 1f, cloner.transform.position.x + 1f),Random.Range(cloner.transform.position.y - 1f, cloner.transform.position.y + 1f), 0), Quaternion.identity);
        clone.transform.parent = cloneContainer.transform;
        // Tags the new clone Clone. Paused and ResetPositionOnRegen find clones by this tag, and
        // the collision handler uses it to tell a clone from the player.
        foreach (Transform child in cloneContainer.transform)
        {
            clone.gameObject.tag = "Clone";
        }

        // Shrinks the clone by 0.13 per axis while its x scale is at least 0.3.
        if (clone.transform.localScale.x >= 0.3f)
        {
            clone.transform.localScale = clone.transform.localScale - new Vector3(0.13f, 0.13f, 0f);
        }
    }

    private void joining()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The room changes only when the RoomTemplates trigger flag is set and the enemy container
        // is empty, so the room must be cleared first.
        if(templates.GetComponent<RoomTemplates>().triggerEntered == true && enemyContainer.transform.childCount == 0)
        {
            enteredTrigger = false;
            rb.velocity = new Vector2(0, 0);

            //Removes everything in the trigger edge and adds another room
            templates.GetComponent<RoomTemplates>().Restart();

            //Destroys any left over bullets
            if (bulletContainer.transform.childCount > 0)
            {
                // Destroy takes effect only after the frame's updates, so childCount stays fixed
                // during this index loop and every bullet is reached.
                for(int i = 0; i < bulletContainer.transform.childCount; i++)
                {
                    Destroy(bulletContainer.transform.GetChild(i).gameObject);
                }
            }

            //Prompts the Between Rooms Menu to show up
            var temp = GameObject.Find("Menus");
            // Child 1 of the Menus object is used as the between-rooms menu, here and on death.
            betweenMenu = temp.transform.GetChild(1).gameObject;
            betweenMenu.SetActive(true);
        }

        done = templates.GetComponent<RoomTemplates>().doneSpawning;
        if (done == true)
        {
            //Splitting
            if (Input.GetKeyDown(KeyCode.E))
            {
                // The keys only set a request; FixedUpdate acts on it so that clones are added and
                // removed during the physics step.
                splits = 1;
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                splits = -1;
            }

            //Shooting
            if (Input.GetKeyDown(KeyCode.Space))
            {
                shoot();
            }

            //Screening errors where something is higher than it should be
            if (split < 0)
            {
                split = 0;
            }
            // Joining and hits each give 0.3 speed back, and this clamp keeps speed from rising
            // above the starting value.
            if(speed > startSpeed)
            {
                speed = startSpeed;
            }

            // With split back at 0, any clones still in the container are destroyed so the count
            // and the container agree.
            if(split == 0 && cloneContainer.transform.childCount > 0)
            {
                for (int i = 0; i < cloneContainer.transform.childCount; i++)
                {
                    Destroy(cloneContainer.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    private void shoot()
    {
        audioClip.PlaySound("PlayerShoot");
        // Aims from this object toward the mouse in world space. The bullet starts at the cloner's
        // position and moves along its local right, which this angle points at the cursor.
        Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

        dir.Normalize();

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        shot = Instantiate(bullet, cloner.transform.position, Quaternion.Euler(0f, 0f, angle));
        // shot keeps only the newest bullet, and Enemy and Boss read their hit damage from it.
        shot.transform.parent = bulletContainer.transform;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.layer == 10)
        {
            audioClip.PlaySound("Hurt");
            // With clones alive, a hit clone destroys itself and a hit player loses a random
            // clone; either way the player's split drops by one and 0.3 speed returns, as on a join.
            if (cloneContainer.transform.childCount > 0)
            {
                // A hit clone removes itself and lowers the player's count directly, then returns
                // before the player's own removal code runs.
                if(gameObject.tag != "Player")
                {
                    Destroy(gameObject);
                    var player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
                    player.destroyed = true;
                    player.split -= 1;
                    player.speed = player.speed + 0.3f;
                    return;
                }
                int index = Random.Range(0, cloneContainer.transform.childCount);
                Destroy(cloneContainer.transform.GetChild(index).gameObject);
                destroyed = true;
                split -= 1;
                speed = speed + 0.3f;
            }
            else
            {
                // With no clones left, this hit ends the run.
                audioClip.PlaySound("PlayerDestroyed");
                //Player has no lives and is destroyed
                var temp = GameObject.Find("Menus");
                // Child 3 of Menus is used as the death menu. The between-rooms menu is hidden
                // first so that only the death menu shows.
                deathMenu = temp.transform.GetChild(3).gameObject;
                betweenMenu = temp.transform.GetChild(1).gameObject;
                if (betweenMenu.activeSelf)
                {
                    betweenMenu.SetActive(false);
                }
                deathMenu.SetActive(true);
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach (GameObject enemy in enemies)
                {
                    Destroy(enemy);
                }

                // FindGameObjectsWithTag returns an empty array rather than null when nothing
                // matches, so the loop below then runs zero times.
                if (GameObject.FindGameObjectsWithTag("Boss") != null)
                {
                    GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
                    foreach(GameObject boss in bosses)
                    {
                        Destroy(boss);
                    }    
                }

                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Spawn")
        {
            if(done == true)
            {
                // Range(0, 101) gives a whole number from 0 to 100. Before generation is done the
                // roll is fixed at 0, so no enemies spawn while rooms are still being placed.
                randomNum = Random.Range(0, 101);
            }
            else
            {
                randomNum = 0;
            }

            int numEnemies = 0;
            leftBound = other.bounds.min.x;
            rightBound = other.bounds.max.x;
            topBound = other.bounds.max.y;
            bottomBound = other.bounds.min.y;

            //Decides between if the number is worth a certain amount of spawns
            if(randomNum >= 44 && randomNum <= 79)
            {
                numEnemies = 1;
            }
            if (randomNum >= 80 && randomNum <= 91)
            {
                numEnemies = 2;
            }
            if (randomNum >= 92 && randomNum <= 97)
            {
                numEnemies = 3;
            }
            if (randomNum >= 98)
            {
                numEnemies = 4;
            }

            //Spawns random amount of enemies within the spawn bounds
            if(randomNum >= 80)
            {
                // Enemies spawn only for rolls of 80 or more: 80 to 91 places two, 92 to 97 three,
                // and 98 to 100 four. Example: a roll of 95 places three enemies at random points
                // inside the trigger's bounds.
                for(int i = numEnemies; i > 0; i--)
                {
                    enemySpawnRange = new Vector3(Random.Range(leftBound, rightBound), Random.Range(bottomBound, topBound), 0);

                    Instantiate(enemy, enemySpawnRange, Quaternion.identity).transform.parent = enemyContainer.transform;
                }
            }

            // Destroys only the trigger collider and leaves its object, so this spawn zone cannot
            // fire again.
            Destroy(other);
        }

        if(other.gameObject.tag == "End")
            {
            //Removes any remaing enemies
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies)
            {
                Destroy(enemy.gameObject);
            }

            // Sets only this script's flag; the room change in Update waits on
            // RoomTemplates.triggerEntered.
            enteredTrigger = true;
        }
    }

    public void Paused()
    {
        //Pauses the player (freezes clones too)
        GameObject[] clones = GameObject.FindGameObjectsWithTag("Clone");
        foreach (GameObject clone in clones)
        {
            // Only objects tagged Clone are stopped here; the player body's velocity is left as it
            // is.
            clone.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

    //Resets the players position and scatters the clones around it
    public void ResetPositionOnRegen(Vector3 startPos)
    {
        gameObject.transform.position = startPos;
        GameObject[] clones = GameObject.FindGameObjectsWithTag("Clone");
        foreach (GameObject clone in clones)
        {
            // Each clone lands within two units of startPos on each axis.
            clone.transform.position = new Vector3(Random.Range(startPos.x - 2f, startPos.x + 2f), Random.Range(startPos.y - 2f, startPos.y + 2f), 0);
        }
    }
}

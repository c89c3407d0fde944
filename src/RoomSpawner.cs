/*
 * Fills a dungeon with rooms, one spawn point at a time. Each spawn point waits 0.15 seconds and
 * then places a random room prefab from the list that matches its openingDirection. The prefab
 * lists, dungeonSize and the doneSpawning flag come from RoomTemplates. When two spawn points
 * overlap, OnTriggerEnter2D decides which one yields by reading the other's spawned flag. If
 * neither has spawned yet, it places a room from fixed indices picked by the pair of directions
 * and by dungeonSize. Every spawner destroys itself once RoomTemplates reports doneSpawning.
 */
using UnityEngine;

public class RoomSpawner : MonoBehaviour
{
    // 1 = room w/ bottom opening, 
    // 2 = room w/ left opening,
    // 3 = room w/ top opening,
    // 4 = room w/ right opening,
    public int openingDirection;

    /// <summary>
    /// Found through the object tagged "Rooms". It supplies the per-direction prefab lists,
    /// dungeonSize and doneSpawning, all of which this class reads.
    /// </summary>
    private RoomTemplates templates;
    /// <summary>
    /// Parent transform for every room this spawner instantiates. It is looked up by the
    /// "RoomContainer" tag.
    /// </summary>
    private GameObject roomContainer;
    /// <summary>
    /// Holds the last random index. Every branch reuses it, and Random.Range(int, int) excludes its
    /// upper bound, so Random.Range(0, 3) yields 0, 1 or 2.
    /// </summary>
    private int rand;
    /// <summary>
    /// Once true, Spawn places nothing. Other spawners also read this flag on overlap to decide
    /// which of the two gives way. SerializeField shows it in the Inspector.
    /// </summary>
    [SerializeField]
    private bool spawned = false;

    /// <summary>
    /// The 0.15 second delay gives overlapping spawn points a chance to meet in OnTriggerEnter2D
    /// first. That handler sets spawned, which turns the later Spawn call into a no-op.
    /// </summary>
    void Start()
    {
        roomContainer = GameObject.FindGameObjectWithTag("RoomContainer");
        templates = GameObject.FindGameObjectWithTag("Rooms").GetComponent<RoomTemplates>();
        Invoke("Spawn", 0.15f);
    }

    /// <summary>
    /// Start runs before the first Update, so templates is set here. Once generation is flagged
    /// done, each remaining spawn point removes itself.
    /// </summary>
    private void Update()
    {
        if (templates.doneSpawning)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Places one room chosen by openingDirection. Values other than 1 to 4 match no branch, so
    /// nothing is placed and spawned stays false.
    /// </summary>
    private void Spawn()
    {
        if (spawned == false)
        {
            // Re-fetched here as well, so the parent is current at the moment of spawning.
            roomContainer = GameObject.FindGameObjectWithTag("RoomContainer");
            // 1 --> need BOTTOM door
            if (openingDirection == 1)
            {
                // Need to spawn a room with a BOTTOM door.
                rand = Random.Range(0, templates.bottomRooms.Count);
                // The chosen list must be non-empty, because an empty list makes the index out of
                // range. For example, a Count of 5 gives an index from 0 to 4. The room sits one
                // unit lower on z than the spawner, with no rotation, and is parented under the
                // container.
                Instantiate(templates.bottomRooms[rand], transform.position -
                new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                // Marks this point as filled for later Spawn calls and for other spawners that
                // overlap it.
                spawned = true;
            }
            else if (openingDirection == 2)
            {
                // Need to spawn a room with a LEFT door.
                rand = Random.Range(0, templates.leftRooms.Count);
                // Same placement as the bottom case, but drawn from leftRooms.
                Instantiate(templates.leftRooms[rand], transform.position -
                new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);

                spawned = true;
            }
            else if (openingDirection == 3)
            {
                // Need to spawn a room with a TOP door.
                rand = Random.Range(0, templates.topRooms.Count);
                // Same placement, drawn from topRooms.
                Instantiate(templates.topRooms[rand], transform.position -
                new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                spawned = true;
            }
            else if (openingDirection == 4)
            {
                // Need to spawn a room with a RIGHT door.
                rand = Random.Range(0, templates.rightRooms.Count);
                // Same placement, drawn from rightRooms.
                Instantiate(templates.rightRooms[rand], transform.position -
                new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                spawned = true;
            }
        }
    }

    /// <summary>
    /// Resolves two overlapping spawn points. If the other one has already placed a room, this one
    /// yields. If neither has, this handler places a room suited to both openings. Both spawners
    /// get this callback, so whichever handles it first sets its own spawned flag, and the second
    /// then sees that flag and yields.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only other spawn points matter here. Every other collider is ignored.
        if (other.CompareTag("SpawnPoint"))
        {
            // Looked up again so both references are set even if this callback arrives before
            // Start.
            roomContainer = GameObject.FindGameObjectWithTag("RoomContainer");
            templates = GameObject.FindGameObjectWithTag("Rooms").GetComponent<RoomTemplates>();
            // Objects on layer 12 are exempt from this removal. Destroy takes effect at the end of
            // the frame, so the rest of this handler still runs.
            if (other.GetComponent<RoomSpawner>().spawned == true && spawned == false && gameObject.layer != 12)
            {
                Destroy(gameObject);
            }

            // This makes sure we don't have any rooms spawning ontop of each other.
            if (other.GetComponent<RoomSpawner>().spawned == false && spawned == false)
            {
                // other is top room       this is right room
                if (other.gameObject.GetComponent<RoomSpawner>().openingDirection == 1 && openingDirection == 4 || other.gameObject.GetComponent<RoomSpawner>().openingDirection == 4 && openingDirection == 1)
                {
                    // Directions 1 and 4, in either order. Sizes 1 to 3 always use bottomRooms[1].
                    // Sizes 4 and 5 pick among indices 1, 4 and 6, and size 6 and up also allows
                    // index 7. The six direction pairs checked below are all distinct, so at most
                    // one of these blocks matches.
                    if (templates.dungeonSize >= 1 && templates.dungeonSize < 4)
                    {
                        Instantiate(templates.bottomRooms[1], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }
                    if (templates.dungeonSize >= 4)
                    {

                        // Example: with dungeonSize 5, rand is 0, 1 or 2, so index 7 cannot be
                        // chosen. With dungeonSize 6 or more, rand can also be 3.
                        if (templates.dungeonSize == 4 || templates.dungeonSize == 5)
                        {
                            rand = Random.Range(0, 3);
                        }
                        else if (templates.dungeonSize >= 6)
                        {
                            rand = Random.Range(0, 4);
                        }
                        // The rand-to-index mapping here needs bottomRooms to hold at least 8
                        // entries whenever dungeonSize is 6 or more.
                        if (rand == 0)
                        {
                            Instantiate(templates.bottomRooms[1], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 1)
                        {
                            Instantiate(templates.bottomRooms[4], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 2)
                        {
                            Instantiate(templates.bottomRooms[6], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 3)
                        {
                            Instantiate(templates.bottomRooms[7], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                    }
                    // This flag is set even when dungeonSize is below 1 and nothing was placed.
                    spawned = true;
                }


                // other is top room       this is left room
                if (other.gameObject.GetComponent<RoomSpawner>().openingDirection == 1 && openingDirection == 2 || other.gameObject.GetComponent<RoomSpawner>().openingDirection == 2 && openingDirection == 1)
                {
                    // Directions 1 and 2. Sizes 1 to 3 use bottomRooms[0]. Larger sizes pick among
                    // indices 0, 4 and 5, and sizes 6 and up add 7. Example: size 4 with rand 2
                    // gives bottomRooms[5].
                    if (templates.dungeonSize >= 1 && templates.dungeonSize < 4)
                    {
                        Instantiate(templates.bottomRooms[0], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }

                    if (templates.dungeonSize >= 4)
                    {

                        if (templates.dungeonSize == 4 || templates.dungeonSize == 5)
                        {
                            rand = Random.Range(0, 3);
                        }
                        else if (templates.dungeonSize >= 6)
                        {
                            rand = Random.Range(0, 4);
                        }
                        if (rand == 0)
                        {

                            Instantiate(templates.bottomRooms[0], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 1)
                        {
                            Instantiate(templates.bottomRooms[4], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 2)
                        {
                            Instantiate(templates.bottomRooms[5], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 3)
                        {
                            Instantiate(templates.bottomRooms[7], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                    }
                    // The pair is resolved whatever dungeonSize was.
                    spawned = true;
                }
                // other is left room       this is TOP room
                if (other.gameObject.GetComponent<RoomSpawner>().openingDirection == 2 && openingDirection == 3 || other.gameObject.GetComponent<RoomSpawner>().openingDirection == 3 && openingDirection == 2)
                {
                    // Directions 2 and 3 draw from topRooms. Sizes 1 to 3 use index 0. Larger
                    // sizes pick among 0, 4 and 6, and sizes 6 and up add 7.
                    if (templates.dungeonSize >= 1 && templates.dungeonSize < 4)
                    {
                        Instantiate(templates.topRooms[0], transform.position -
                    new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }

                    if (templates.dungeonSize >= 4)
                    {

                        if (templates.dungeonSize == 4 || templates.dungeonSize == 5)
                        {
                            rand = Random.Range(0, 3);
                        }
                        else if (templates.dungeonSize >= 6)
                        {
                            rand = Random.Range(0, 4);
                        }
                        if (rand == 0)
                        {
                            Instantiate(templates.topRooms[0], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 1)
                        {
                            Instantiate(templates.topRooms[4], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 2)
                        {
                            Instantiate(templates.topRooms[6], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 3)
                        {
                            Instantiate(templates.topRooms[7], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                    }
                    // Marks the spawner filled once this pair has been handled.
                    spawned = true;
                }
                // other is TOP room       this is right room
                if (other.gameObject.GetComponent<RoomSpawner>().openingDirection == 3 && openingDirection == 4 || other.gameObject.GetComponent<RoomSpawner>().openingDirection == 4 && openingDirection == 3)
                {
                    // Directions 3 and 4 draw from topRooms. Sizes 1 to 3 use index 1. Larger
                    // sizes pick among 1, 5 and 6, and sizes 6 and up add 7.
                    if (templates.dungeonSize >= 1 && templates.dungeonSize < 4)
                    {
                        Instantiate(templates.topRooms[1], transform.position -
                    new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }

                    if (templates.dungeonSize >= 4)
                    {

                        if (templates.dungeonSize == 4 || templates.dungeonSize == 5)
                        {
                            rand = Random.Range(0, 3);
                        }
                        else if (templates.dungeonSize >= 6)
                        {
                            rand = Random.Range(0, 4);
                        }
                        if (rand == 0)
                        {
                            Instantiate(templates.topRooms[1], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 1)
                        {
                            Instantiate(templates.topRooms[5], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 2)
                        {
                            Instantiate(templates.topRooms[6], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 3)
                        {
                            Instantiate(templates.topRooms[7], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                    }
                    // Marks the spawner filled once this pair has been handled.
                    spawned = true;
                }

                // other is top room      this is bottom room <2>
                if (other.gameObject.GetComponent<RoomSpawner>().openingDirection == 1 && openingDirection == 3 || other.gameObject.GetComponent<RoomSpawner>().openingDirection == 3 && openingDirection == 1)
                {
                    // Directions 1 and 3 are opposite openings. This spawner is queued for
                    // destruction but still places a room in this call. Size 1 uses
                    // bottomRooms[2]. Sizes 2 and 3 use bottomRooms[3]. Larger sizes pick among 3,
                    // 5 and 6, and sizes 6 and up add 7. Sizes below 1 place nothing.
                    Destroy(gameObject);
                    if (templates.dungeonSize == 1)
                    {
                        Instantiate(templates.bottomRooms[2], transform.position -
                    new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }
                    // Example: dungeonSize 3 skips the size-1 block and the random block, and
                    // places bottomRooms[3] only.
                    if (templates.dungeonSize == 2 || templates.dungeonSize == 3)
                    {
                        Instantiate(templates.bottomRooms[3], transform.position -
                    new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }

                    if (templates.dungeonSize >= 4)
                    {

                        // Same ranges as the other pairs: 3 choices for sizes 4 and 5, and 4
                        // choices for 6 and up.
                        if (templates.dungeonSize == 4 || templates.dungeonSize == 5)
                        {
                            rand = Random.Range(0, 3);
                        }
                        else if (templates.dungeonSize >= 6)
                        {
                            rand = Random.Range(0, 4);
                        }
                        if (rand == 0)
                        {
                            Instantiate(templates.bottomRooms[3], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 1)
                        {
                            Instantiate(templates.bottomRooms[5], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 2)
                        {
                            Instantiate(templates.bottomRooms[6], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 3)
                        {
                            Instantiate(templates.bottomRooms[7], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                    }
                    // Marks the spawner filled once this pair has been handled.
                    spawned = true;
                }
                // other is right room      this is left room <2>
                if (other.gameObject.GetComponent<RoomSpawner>().openingDirection == 4 && openingDirection == 2 || other.gameObject.GetComponent<RoomSpawner>().openingDirection == 2 && openingDirection == 4)
                {
                    // Directions 2 and 4 draw from rightRooms. Size 1 uses index 2, and sizes 2
                    // and 3 use index 3. Larger sizes pick among 3, 4 and 6, and sizes 6 and up
                    // add 7. As with the pair above, destruction is deferred, so the room is still
                    // placed.
                    Destroy(gameObject);
                    if (templates.dungeonSize == 1)
                    {
                        Instantiate(templates.rightRooms[2], transform.position -
                    new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }
                    if (templates.dungeonSize == 2 || templates.dungeonSize == 3)
                    {
                        Instantiate(templates.rightRooms[3], transform.position -
                    new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                        spawned = true;
                    }

                    if (templates.dungeonSize >= 4)
                    {

                        if (templates.dungeonSize == 4 || templates.dungeonSize == 5)
                        {
                            rand = Random.Range(0, 3);
                        }
                        else if (templates.dungeonSize >= 6)
                        {
                            rand = Random.Range(0, 4);
                        }
                        // rightRooms needs at least 8 entries when dungeonSize is 6 or more, and
                        // at least 7 for sizes 4 and 5.
                        if (rand == 0)
                        {
                            Instantiate(templates.rightRooms[3], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 1)
                        {
                            Instantiate(templates.rightRooms[4], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 2)
                        {
                            Instantiate(templates.rightRooms[6], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                        else if (rand == 3)
                        {
                            Instantiate(templates.rightRooms[7], transform.position - new Vector3(0F, 0F, 1F), Quaternion.identity, roomContainer.transform);
                            spawned = true;
                        }
                    }
                    // Marks the spawner filled once this pair has been handled.
                    spawned = true;
                }

            }
            // Any contact with another spawn point marks this one as spawned, even when the
            // directions are equal and no block above matched. The pending Spawn call then places
            // nothing.
            spawned = true;
        }
    }
}

/*
 * Generates a dungeon over several frames. It fills four side-keyed room pools sized by the saved
 * dungeonSize, then treats spawning as finished once rooms.Count stays the same across a timed
 * wait. At that point it swaps a one-sided dead-end room for the matching end prefab, kept as
 * trigger, or wipes the container and restarts from a four-sided room at the origin if no dead end
 * exists. Loading-screen objects are shown and hidden as these stages pass. When the player's
 * PlayerMove reports enteredTrigger, one walled end room replaces all rooms and the boss spawns.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;


public class RoomTemplates : MonoBehaviour
{
    /// <summary>
    /// Seconds left before the next stability check. Update counts it down, adds 1 after taking a
    /// count snapshot, and resets it from waitTimeStart when rooms keep arriving.
    /// </summary>
    public float waitTime;
    /// <summary>
    /// End prefabs indexed by the open side of the dead end they replace: 0 top, 1 right, 2 bottom,
    /// 3 left, as matched in Update.
    /// </summary>
    public GameObject[] end;

    public GameObject ogRoom;

    public GameObject boss;
    public GameObject trigger;

    public List<GameObject> bottomRooms = new List<GameObject>();
    public List<GameObject> topRooms = new List<GameObject>();
    public List<GameObject> rightRooms = new List<GameObject>();
    public List<GameObject> leftRooms = new List<GameObject>();
    /// <summary>
    /// Rooms counted for stability. End placement reads entries by index and compares prefab names,
    /// so order matters; the backward dead-end search never looks at index 0.
    /// </summary>
    public List<GameObject> rooms = new List<GameObject>();

    public GameObject betweenLevelAsk;

    public GameObject bulletContainer;

    public GameObject playerPrefab;

    /// <summary>
    /// Used by index: 0 is shown in Start and hidden at the end; 1 needs a Slider child and an
    /// Image; 2 needs an Image; 3 is shown while the slider is disabled and generation is
    /// unfinished.
    /// </summary>
    public GameObject[] loadingScreenComponents;

    public bool doneSpawning;
    /// <summary>
    /// Within this class it is only cleared, when the count proves stable. End placement waits
    /// until it is false.
    /// </summary>
    public bool cantSpawn;
    public bool triggerEntered;

    public int dungeonSize;

    /// <summary>
    /// Set once an end prefab replaces a dead end. It limits end placement to once per generation
    /// and lets the slider path finish the loading screen.
    /// </summary>
    [SerializeField] private bool spawnedEnd;
    /// <summary>
    /// Set when the room count proved stable. It stops the waitTime countdown and enables end
    /// placement.
    /// </summary>
    [SerializeField] private bool spawningDone;
    /// <summary>
    /// Snapshot of rooms.Count taken when the wait first expires and compared at the next expiry.
    /// roomCount - 1 then indexes the last room in that snapshot.
    /// </summary>
    private int roomCount;
    private int noEnd;
    private float waitTimeStart;
    /// <summary>
    /// True once a snapshot has been taken in the current wait cycle, so the next expiry compares
    /// against it instead of taking another.
    /// </summary>
    private bool isdonemaybe;
    private bool pause;
    /// <summary>
    /// One-sided prefabs loaded in Start. Only their names are used: Update compares them with room
    /// names after stripping "(Clone)".
    /// </summary>
    private GameObject onlyBottom;
    private GameObject onlyTop;
    private GameObject onlyRight;
    private GameObject onlyLeft;
    private GameObject roomContainer;
    private GameObject player;
    
    /// <summary>
    /// Seconds the slider loading screen lingers after the end is placed. A full rebuild sets it
    /// back to 0.5.
    /// </summary>
    private float wait = 0.5f;

    /// <summary>
    /// AddToList needs dungeonSize, which OnEnable has already read, because OnEnable runs before
    /// Start. waitTimeStart keeps the inspector value so later resets can restore it.
    /// </summary>
    void Start()
    {
        AddToList();
        roomCount = rooms.Count;
        waitTimeStart = waitTime;
        onlyBottom = Resources.Load<GameObject>("Rooms/1_Side_Rooms/B");
        onlyTop = Resources.Load<GameObject>("Rooms/1_Side_Rooms/T");
        onlyRight = Resources.Load<GameObject>("Rooms/1_Side_Rooms/R");
        onlyLeft = Resources.Load<GameObject>("Rooms/1_Side_Rooms/L");
        // A RoomContainer-tagged object must exist, because Update reads its children directly. If
        // no Player-tagged object exists, Update skips the trigger check.
        roomContainer = GameObject.FindGameObjectWithTag("RoomContainer");
        player = GameObject.FindGameObjectWithTag("Player");
        loadingScreenComponents[0].SetActive(true);
    }

    void Update()
    {
        // Stability check, run only once the wait has expired and while not paused. It takes two
        // expiries: the first snapshots the count and the second compares against it.
        if (waitTime <= 0 && !pause)
        {
            if (!isdonemaybe)
            {
                roomCount = rooms.Count;
                // Adding 1 starts a second wait of about one second. For example, a waitTime of
                // -0.02 becomes 0.98, which the else branch then counts down.
                waitTime++;
                isdonemaybe = true;
                if (!loadingScreenComponents[1].GetComponentInChildren<Slider>().enabled && !doneSpawning)
                {
                    loadingScreenComponents[3].SetActive(true);
                }
            }
            else
            {
                if(!loadingScreenComponents[1].GetComponentInChildren<Slider>().enabled && !doneSpawning)
                {
                    loadingScreenComponents[3].SetActive(true);
                }
                // The count is unchanged across that second, so spawning is treated as finished.
                if (roomCount == rooms.Count)
                {
                    spawningDone = true;
                    cantSpawn = false;
                    // With the slider enabled, finishing waits for spawnedEnd. It then zeroes
                    // component 1's image alpha, shows component 2 and lets wait (0.5 s by
                    // default) run out. After that it copies component 2's colour onto component
                    // 1, hides the screen and sets pause so this branch stops.
                    if (loadingScreenComponents[1].GetComponentInChildren<Slider>().enabled)
                    {
                        if (spawnedEnd)
                        {
                            Color color = loadingScreenComponents[1].GetComponent<Image>().color;
                            color.a = 0;
                            loadingScreenComponents[1].GetComponent<Image>().color = color;
                            loadingScreenComponents[2].SetActive(true);
                            if(wait <= 0)
                            {
                                doneSpawning = true;
                                loadingScreenComponents[1].GetComponent<Image>().color = loadingScreenComponents[2].GetComponent<Image>().color;
                                loadingScreenComponents[3].SetActive(false);
                                loadingScreenComponents[2].SetActive(false);
                                loadingScreenComponents[0].SetActive(false);
                                pause = true;
                            } else
                            {
                                wait -= Time.deltaTime;
                            }
                        }
                    }
                    else
                    {
                        // Without the slider, the screen is dropped at once and the newest child
                        // of roomContainer becomes trigger and joins rooms. That addition makes
                        // the counts differ on the next pass, which resets isdonemaybe and
                        // waitTime; with spawningDone set, waitTime then stops counting down.
                        loadingScreenComponents[3].SetActive(false);
                        loadingScreenComponents[0].SetActive(false);
                        doneSpawning = true;
                        trigger = roomContainer.transform.GetChild(roomContainer.transform.childCount - 1).gameObject;
                        rooms.Add(trigger);
                    }
                }
                else
                {
                    // Rooms were still being added, so the snapshot is dropped and the full wait
                    // restarts from waitTimeStart.
                    isdonemaybe = false;
                    if(waitTime <= 0)
                    {
                        waitTime = waitTimeStart;
                    }
                }
            }
        }
        else
        {
            // The countdown runs only until spawningDone is set. The waitTime >= 0 test stops it
            // one frame's step below zero.
            if(!spawningDone && waitTime >= 0)
            {
                waitTime -= Time.deltaTime;
            }
            if (!loadingScreenComponents[1].GetComponentInChildren<Slider>().enabled && !doneSpawning && !pause)
            {
                loadingScreenComponents[3].SetActive(true);
            }
        }
        // Runs once, the first frame PlayerMove reports enteredTrigger; triggerEntered blocks any
        // repeat.
        if (player != null)
        {
            if (player.GetComponent<PlayerMove>().enteredTrigger && !triggerEntered)
            {
                rooms.Clear();
                // Object.Destroy takes effect at the end of the frame. So childCount stays fixed
                // during this loop, and trigger's position can still be read below even though
                // trigger sits under roomContainer. The end room is created after the loop, so the
                // loop leaves it in place.
                for (int i = 0; i < roomContainer.transform.childCount; i++)
                {
                    Destroy(roomContainer.transform.GetChild(i).gameObject);
                }
                if (ogRoom.activeSelf)
                {
                    ogRoom.SetActive(false);
                }
                GameObject endRoom = Instantiate(Resources.Load<GameObject>("Rooms/Ending_Rooms/All Walls"), trigger.transform.position, Quaternion.identity, roomContainer.transform);
                Destroy(trigger.gameObject);
                // rooms was cleared above, so the end room becomes its only entry.
                rooms.Insert(0, endRoom);
                boss.GetComponent<Boss>().spawn();
                triggerEntered = true;
            }
        }
        // End placement, run once the count is stable. A dead end is a room whose name, without
        // Unity's "(Clone)" suffix, equals the name of one of the four one-sided prefabs.
        if (!spawnedEnd && spawningDone && !cantSpawn)
        {

            // Tries the last room of the snapshot first; with roomCount 12 it checks rooms[11].
            if (rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyBottom.name || rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyTop.name ||
                rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyRight.name || rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyLeft.name)
            {

                // The end prefab takes the dead end's position under roomContainer. Destroy
                // removes the scene object but leaves its entry in rooms, and because destruction
                // is deferred, the following name checks on that entry still work.
                if (rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyTop.name)
                {
                    trigger = Instantiate(end[0], rooms[roomCount - 1].transform.position, Quaternion.identity, roomContainer.transform);
                    Destroy(rooms[roomCount - 1]);
                    spawnedEnd = true;
                }

                if (rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyRight.name)
                {
                    trigger = Instantiate(end[1], rooms[roomCount - 1].transform.position, Quaternion.identity, roomContainer.transform);
                    Destroy(rooms[roomCount - 1]);
                    spawnedEnd = true;
                }

                if (rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyBottom.name)
                {
                    trigger = Instantiate(end[2], rooms[roomCount - 1].transform.position, Quaternion.identity, roomContainer.transform);
                    Destroy(rooms[roomCount - 1]);
                    spawnedEnd = true;
                }

                if (rooms[roomCount - 1].gameObject.name.Replace("(Clone)", "") == onlyLeft.name)
                {
                    trigger = Instantiate(end[3], rooms[roomCount - 1].transform.position, Quaternion.identity, roomContainer.transform);
                    Destroy(rooms[roomCount - 1]);
                    spawnedEnd = true;
                    return;
                }


            }

            else
            {
                // The last room is not a dead end, so the loop searches backward through rooms for
                // one. On a match it clears spawningDone, so the stability check runs again before
                // the loading screen finishes.
                doneSpawning = false;
                for (int i = rooms.Count - 1; i > 0; i--)
                {
                    noEnd = i;

                    if (rooms[i].gameObject.name.Replace("(Clone)", "") == onlyBottom.name || rooms[i].gameObject.name.Replace("(Clone)", "") == onlyTop.name ||
                        rooms[i].gameObject.name.Replace("(Clone)", "") == onlyRight.name || rooms[i].gameObject.name.Replace("(Clone)", "") == onlyLeft.name)
                    {

                        if (rooms[i].gameObject.name.Replace("(Clone)", "") == onlyTop.name)
                        {
                            trigger = Instantiate(end[0], rooms[i].transform.position, Quaternion.identity, roomContainer.transform);
                            Destroy(rooms[i]);
                            spawnedEnd = true;
                            doneSpawning = false;
                            spawningDone = false;
                            return;
                        }

                        if (rooms[i].gameObject.name.Replace("(Clone)", "") == onlyRight.name)
                        {
                            trigger = Instantiate(end[1], rooms[i].transform.position, Quaternion.identity, roomContainer.transform);
                            Destroy(rooms[i]);
                            spawnedEnd = true;
                            doneSpawning = false;
                            spawningDone = false;
                            return;
                        }

                        if (rooms[i].gameObject.name.Replace("(Clone)", "") == onlyBottom.name)
                        {
                            trigger = Instantiate(end[2], rooms[i].transform.position, Quaternion.identity, roomContainer.transform);
                            Destroy(rooms[i]);
                            spawnedEnd = true;
                            doneSpawning = false;
                            spawningDone = false;
                            return;
                        }

                        if (rooms[i].gameObject.name.Replace("(Clone)", "") == onlyLeft.name)
                        {
                            trigger = Instantiate(end[3], rooms[i].transform.position, Quaternion.identity, roomContainer.transform);
                            Destroy(rooms[i]);
                            spawnedEnd = true;
                            doneSpawning = false;
                            spawningDone = false;
                            return;
                        }

                    }
                }
                // A search that finishes without a match leaves noEnd at 1, so the dungeon is
                // rebuilt. All rooms are destroyed, both timers reset, ogRoom is hidden and a
                // four-sided room is placed at the origin. spawnedEnd stays false, so end
                // placement runs again once the new layout settles.
                if(noEnd <= 1)
                {
                    doneSpawning = false;
                    spawningDone = false;
                    rooms.Clear();
                    for (int i = 0; i < roomContainer.transform.childCount; i++)
                    {
                        Destroy(roomContainer.transform.GetChild(i).gameObject);
                    }
                    rooms = new List<GameObject>();
                    waitTime = waitTimeStart;
                    wait = 0.5f;
                    if (ogRoom.gameObject != null)
                    {
                        ogRoom.SetActive(false);
                    }
                    Instantiate(Resources.Load<GameObject>("Rooms/4_Side_Rooms/TRBL"), new Vector3(0, 0, 0), Quaternion.identity, roomContainer.transform);
                }

            }
        }
    }

    /// <summary>
    /// Fills the pools in cumulative tiers of dungeonSize, and each pool only gets prefabs whose
    /// name contains its side letter. For sizes 1 to 6, each pool holds 3, 7, 4, 11, 7 and 15
    /// entries. Sizes above 6 match size 6, and a size of 0 or less adds nothing.
    /// </summary>
    void AddToList()
    {
        if (dungeonSize >= 1)
        {

            bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
            bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
            bottomRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/B"));

            topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
            topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
            topRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/T"));

            rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
            rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
            rightRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/R"));

            leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
            leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
            leftRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/L"));


            if (dungeonSize >= 2)
            {

                bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TB"));

                // Exactly 2 repeats the size-1 rooms, so B appears twice among the 7 entries in
                // bottomRooms. Size 3 skips this and keeps 4 entries with a single B.
                if (dungeonSize == 2)
                {
                    bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
                    bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
                    bottomRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/B"));
                }

                topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TB"));

                if (dungeonSize == 2)
                {
                    topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
                    topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
                    topRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/T"));
                }

                rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RL"));

                if (dungeonSize == 2)
                {
                    rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
                    rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
                    rightRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/R"));
                }

                leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RL"));

                if (dungeonSize == 2)
                {
                    leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
                    leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
                    leftRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/L"));
                }




                // Sizes 4 and up add the three-sided rooms, and exactly 4 repeats the smaller
                // rooms once more.
                if (dungeonSize >= 4)
                {
                    bottomRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/RBL"));
                    bottomRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TBL"));
                    bottomRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRB"));

                    if (dungeonSize == 4)
                    {
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/B"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TB"));
                    }

                    topRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TBL"));
                    topRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRB"));
                    topRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRL"));

                    if (dungeonSize == 4)
                    {
                        topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/T"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TB"));
                    }

                    rightRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/RBL"));
                    rightRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRB"));
                    rightRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRL"));

                    if (dungeonSize == 4)
                    {
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/R"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RL"));
                    }

                    leftRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/RBL"));
                    leftRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TBL"));
                    leftRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRL"));

                    if (dungeonSize == 4)
                    {
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/L"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RL"));
                    }

                    // Size 6 and up adds the four-sided room plus one more copy of every smaller
                    // prefab for that side.
                    if (dungeonSize >= 6)
                    {
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/4_Side_Rooms/TRBL"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/B"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TB"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/RBL"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TBL"));
                        bottomRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRB"));

                        topRooms.Add(Resources.Load<GameObject>("Rooms/4_Side_Rooms/TRBL"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/T"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TB"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TBL"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRB"));
                        topRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRL"));

                        rightRooms.Add(Resources.Load<GameObject>("Rooms/4_Side_Rooms/TRBL"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RB"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TR"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/R"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RL"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/RBL"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRB"));
                        rightRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRL"));


                        leftRooms.Add(Resources.Load<GameObject>("Rooms/4_Side_Rooms/TRBL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/BL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/TL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/1_Side_Rooms/L"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/2_Side_Rooms/RL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/RBL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TBL"));
                        leftRooms.Add(Resources.Load<GameObject>("Rooms/3_Side_Rooms/TRL"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears both completion flags so the countdown and stability check resume. spawnedEnd and
    /// triggerEntered keep their values.
    /// </summary>
    public void Restart()
    {
        doneSpawning = false;
        spawningDone = false;
    }

    /// <summary>
    /// pause blocks the stability check and overlay 3. waitTime keeps counting down while
    /// spawningDone is false.
    /// </summary>
    public void Paused()
    {
        pause = true;
        doneSpawning = false;
    }

    /// <summary>
    /// doneSpawning comes back only if spawningDone already held, so unpausing mid-generation does
    /// not report completion.
    /// </summary>
    public void UnPause()
    {
        pause = false;
        if (spawningDone)
        {
            doneSpawning = true;
        }
    }

    /// <summary>
    /// Runs before Start, so AddToList sees the saved size. A missing key reads as 0, which adds no
    /// prefabs; QuitButton writes this key.
    /// </summary>
    private void OnEnable()
    {
        dungeonSize = PlayerPrefs.GetInt("dungeonSize");
    }
}

using UnityEngine;

/// <summary>
/// Each room adds itself to RoomTemplates.rooms when it starts.
/// </summary>
public class AddRoom : MonoBehaviour
{
    private RoomTemplates templates;

    //Adds this room to the list of all rooms existing
    private void Start()
    {
        templates = GameObject.FindGameObjectWithTag("Rooms").GetComponent<RoomTemplates>();
        templates.rooms.Add(gameObject);
    }

    //Removes this script if it has a spawn point (One of the two room starting points generated except for the starting room)
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy(this) removes only this component; the room object stays and remains in the
        // list.
        if(other.gameObject.tag == "SpawnPoint" || other.gameObject.tag == "Destroyer")
        {
            Destroy(this);
        }
    }
}

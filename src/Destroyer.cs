using UnityEngine;

public class Destroyer : MonoBehaviour
{
    //Destroys everything if it is not the player, clone, enemy, bullet, or room
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Player, Clone and Enemy tags and layers 7 and 10 are spared; anything else entering this
        // trigger is destroyed whole.
        if(other.gameObject.tag != "Player" && other.gameObject.tag != "Clone" && other.gameObject.tag != "Enemy" && other.gameObject.layer != 7 && other.gameObject.layer != 10)
        {
            Destroy(other.gameObject);
        }
    }
}

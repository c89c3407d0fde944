using UnityEngine;

/// <summary>
/// Moves by direction each second; on hitting layer 9 it is replaced by a disabled copy at playerTN
/// so it can be fired again.
/// </summary>
public class BulletMoveTN : MonoBehaviour
{
    //Shooting the bullet in the determined direction
    public GameObject playerTN;
    [SerializeField]
    private Vector2 direction;

    void Update()
    {
        gameObject.transform.Translate(direction * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        //Making the bullet stop until it is used again to shoot
        if (other.gameObject.layer == 9)
        {
            // The copy is parented to playerTN so PlayerShoot's GetComponentInChildren finds it,
            // and disabling it stops Update so it stays put.
            GameObject shot = Instantiate(gameObject, playerTN.transform.position, Quaternion.identity, playerTN.transform);
            Destroy(gameObject);
            shot.GetComponent<BulletMoveTN>().enabled = false;
        }
    }

    public void Direction(Vector2 dir)
    {
        direction = dir;
    }
}

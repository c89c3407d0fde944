/*
 * Each Shoot call steps a counter through six fixed direction vectors and wraps back to 0 after
 * the sixth. It then enables the child BulletMoveTN and hands it the chosen direction.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    private int shotNum;
    private Vector2 xy;

    public void Shoot()
    {
        //Shooting within a square region
        if (shotNum == 0)
        {
            shotNum += 1;
            xy = new Vector2(-1f, 2f);
        }
        else if (shotNum == 1)
        {
            shotNum += 1;
            xy = new Vector2(-1f, -2f);
        }
        else if (shotNum == 2)
        {
            shotNum += 1;
            xy = new Vector2(1f, 2f);
        }
        else if (shotNum == 3)
        {
            shotNum += 1;
            xy = new Vector2(2f, -1f);
        }
        else if (shotNum == 4)
        {
            shotNum += 1;
            xy = new Vector2(0f, -2f);
        }
        else if (shotNum == 5)
        {
            shotNum = 0;
            // These directions are not normalized, so bullet speed follows the vector's length.
            // Example: (4, 3) moves 5 units per second, while (-1, 2) moves about 2.24.
            xy = new Vector2(4f, 3f);
        }
        gameObject.GetComponentInChildren<BulletMoveTN>().enabled = true;
        gameObject.GetComponentInChildren<BulletMoveTN>().Direction(xy);
    }
}

/*
 * A pickup that, when touched by a child collider of an object named "Player", rolls one reward
 * and destroys itself.
 */
using UnityEngine;

public class ToDrop : MonoBehaviour
{
    public int chanceDropHealth = 42;
    public int chanceDropSpeed = 29;
    public int chanceDropDamage = 29;
    private void OnCollisionEnter(Collision collision)
    {
        GameObject colliderObject = collision.collider.gameObject;
        if (colliderObject.transform.parent != null && colliderObject.transform.parent.name == "Player")
        {
            Transform Player = colliderObject.transform.parent;
            // The integer Range(0, 101) yields 0 to 100. With the defaults, 0–42 gives health,
            // 43–71 gives speed and 72–100 gives weapon damage, so with chances summing to 100
            // every roll grants something.
            int num = Random.Range(0, 101);
            if (num <= chanceDropHealth)
            {
                Player.GetComponent<PlayerManager>().health += 33f;
            }
            else if (num <= chanceDropHealth + chanceDropSpeed)
            {
                Player.GetComponent<PlayerManager>().speed += 1f;
            }
            else if (num <= chanceDropHealth + chanceDropSpeed + chanceDropDamage)
            {
                Player.GetComponent<WeaponManager>().damage += 3;
            }
            Destroy(gameObject);
        }
    }
}

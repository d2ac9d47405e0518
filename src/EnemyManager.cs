/*
 * Drives an enemy that chases the object named "Player" with its NavMeshAgent every frame. While
 * within range, it damages that object's PlayerManager at most once per fireRate seconds.
 * WeaponManager calls TakeDamage on hits, the health bar is shown on the first hit, and death
 * spawns ToSpawnWhenDie at the enemy's position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class EnemyManager : MonoBehaviour
{
    public int maxHealth = 100;
    public int health = 100;
    public int damage = 5;
    public float fireRate = 1f;
    public float range = 10f;

    public Slider healthBar;
    public GameObject ToSpawnWhenDie;

    private Transform target;
    private NavMeshAgent agent;
    private float nextShot;


    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.Find("Player").transform;
        agent = this.gameObject.GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        Movement();
    }

    private void Movement()
    {
        if(Vector3.Distance(transform.position, target.position) <= range)
        {
            if (Time.time >= nextShot)
            {
                // With fireRate 1 and a hit at Time.time 4.2, the next hit can land no earlier
                // than 5.2.
                nextShot = Time.time + fireRate;
                target.GetComponent<PlayerManager>().TakeDamage(damage);
            }
        }
        agent.SetDestination(target.position);
    }

    public void TakeDamage(int damage)
    {
        // The bar is only switched on while health still equals maxHealth, which is the case
        // before the first hit.
        if(health == maxHealth)
        {
            healthBar.gameObject.SetActive(true);
        }
        health -= damage;
        healthBar.value = health;
        if (health <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        Instantiate(ToSpawnWhenDie, transform.position, Quaternion.identity).SetActive(true);
        Destroy(gameObject);
    }
}

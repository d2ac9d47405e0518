/*
 * Moves the player by setting Rigidbody velocity from the movement axes relative to its facing,
 * keeps the health bar in sync, and opens the pause UI while Tab is held. EnemyManager lowers
 * health through TakeDamage and ToDrop raises health directly, so health is clamped to maxHealth
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public float maxHealth = 100f;
    public float health = 100f;
    public float speed = 10f;
    public float gravity = -10f;

    public Slider healthBar;
    public GameObject defeat;
    public GameObject pause;

    private Animator anim;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health > maxHealth)
            health = maxHealth;
        healthBar.value = health;

        Movement();
        if(Input.GetKey(KeyCode.Tab))
        {
            Time.timeScale = 0f;
            Cursor.lockState = CursorLockMode.None;
            pause.SetActive(true);
        }
    }

    private void Movement()
    {
        float x = Input.GetAxis("Horizontal") * speed;
        float z = Input.GetAxis("Vertical") * speed;
        if (x != 0 || z != 0)
        {
            anim.SetBool("isWalking", true);
            Vector3 velocity = x * transform.right + z * transform.forward;
            // Only the horizontal components are replaced, and keeping rb.velocity.y leaves
            // vertical motion such as falling to the physics engine.
            rb.velocity = new Vector3(velocity.x, rb.velocity.y, velocity.z);
        }
        else
        {
            anim.SetBool("isWalking", false);
        }
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        if (health <= 0f)
        {
            Die();
        }
    }

    private void Die()
    {
        Cursor.lockState = CursorLockMode.None;
        // Freezing time halts scaled-time movement and physics until timeScale is set back to 1,
        // as LoadScene's methods do.
        Time.timeScale = 0f;
        defeat.SetActive(true);
    }
}

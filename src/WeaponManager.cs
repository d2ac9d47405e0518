/*
 * While Fire1 is held, fires at most once per fireRate seconds. Each shot raycasts from the "Main
 * Camera" along its forward direction and damages any EnemyManager on the hit object. Each shot
 * runs AttackCo, which holds the isAttacking animator flag for 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public int damage = 50;
    public float fireRate = 0.5f;
    public float range; //0 is unlimited range

    private Animator anim;
    private Transform cam;
    private float nextShot;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("Main Camera").GetComponent<Camera>().transform;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButton("Fire1"))
        {
            if (Time.time >= nextShot)
            {
                // With fireRate 0.5, holding the button from Time.time 2.0 fires at 2.0, 2.5, 3.0
                // and so on.
                nextShot = Time.time + fireRate;
                StartCoroutine(AttackCo());
            }
        }
    }

    IEnumerator AttackCo()
    {
        anim.SetBool("isAttacking", true);
        RaycastHit hit;
        if(range == 0)
        {
            if(Physics.Raycast(cam.position, cam.forward, out hit))
            {
                CheckHit(hit);
            }
        }
        else
        {
            if (Physics.Raycast(cam.position, cam.forward, out hit, range))
            {
                CheckHit(hit);
            }
        }
        // WaitForSeconds uses scaled time, so while timeScale is 0 the flag stays set until time
        // resumes.
        yield return new WaitForSeconds(0.3f);
        anim.SetBool("isAttacking", false);
    }

    private void CheckHit(RaycastHit hit)
    {
        EnemyManager enemy = hit.transform.GetComponent<EnemyManager>();
        if(enemy != null)
        {
            enemy.TakeDamage(damage);
        }
    }
}

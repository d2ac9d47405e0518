using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject toSpawn;
    // Start is called before the first frame update
    void Start()
    {
        // First spawn comes after 3 seconds, then one every 5 seconds with no upper limit.
        InvokeRepeating("Spawner", 3f, 5f);
    }

    private void Spawner()
    {
        Instantiate(toSpawn, transform.position, transform.rotation).SetActive(true);
    }
}

/*
 * The object's tag selects its role. A "Respawn" object moves the "Player"-tagged object onto
 * itself at Start. A "Finish" object shows canvas and confines the cursor on every frame that the
 * player is within 5 units.
 */
using UnityEngine;

public class Tools : MonoBehaviour
{
    public GameObject canvas;
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        if(this.tag == "Respawn")
        {
            SpawnPlayer();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(this.tag == "Finish")
        {
            CheckIfFinished();
        }
    }

    private void SpawnPlayer()
    {
        player.transform.position = this.transform.position;
    }

    private void CheckIfFinished()
    {
        if(Vector3.Distance(player.transform.position, this.transform.position) < 5f)
        {
            canvas.SetActive(true);
            Cursor.lockState = CursorLockMode.Confined;
        }
    }
}

using UnityEngine;

public class CameraRotationFPS : MonoBehaviour
{
    public float mouseSensibility = 100f;
    public Transform player;
    private float xRotation;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensibility * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensibility * Time.deltaTime;

        xRotation -= mouseY;
        // Clamping pitch to ±90 degrees stops the camera flipping over the top or bottom.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        // Yaw turns the player body while pitch stays on the camera, so movement follows the
        // horizontal look direction.
        player.Rotate(Vector3.up * mouseX);
    }
}

/*
 * Mouse look: each frame the camera moves to a target object's position and takes pitch and yaw
 * from accumulated mouse input, while the orientation transform gets only the yaw.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [SerializeField] private float sensX;
    [SerializeField] private float sensY;
    [SerializeField] private GameObject cameraPosition;

    [SerializeField] private Transform orientation;
    float xRotation;
    float yRotation;
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {

        transform.position = cameraPosition.transform.position;

        // Input is scaled by frame time and sensitivity, so sensX and sensY must be above zero for
        // the view to turn.
        float mouseX = Input.GetAxisRaw("Mouse X") * Time.deltaTime * sensX;
        float mouseY = Input.GetAxisRaw("Mouse Y") * Time.deltaTime * sensY;

       
        yRotation += mouseX;
        xRotation -= mouseY;

        // Clamping pitch to plus or minus 90 degrees stops the view flipping over.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);  

        cameraPosition.transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);
        transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);
        orientation.rotation = Quaternion.Euler(0, yRotation, 0);
    }
}

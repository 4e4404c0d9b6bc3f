/*
 * Moves a first-person player through a CharacterController, using CnInputManager axes. It turns
 * the body left and right and pitches the camera up and down within plus or minus 85 degrees.
 * Vertical speed is integrated here as simple gravity, and a jump is only accepted while grounded.
 */
using UnityEngine;

public class FpsController : MonoBehaviour
{
    CharacterController player;
    public float speed = 2;
    public float sensitivity = 2;
    public GameObject cam; // Ana kamerayı ekleyin
    float cameraRotationLimit = 85f;
    float currentCameraRotationX;
    float gravity = 14f;
    public float jumpForce = 7;
    float moveFB;
    float moveLR;
    float rotX;
    float rotY;
    float verticalVelocity;
    
    void Start()
    {
        player = GetComponent<CharacterController>();
    }

    void Update()
    {
        // moveLR and moveFB are read further down, so this uses the values from the previous
        // frame.
        Vector3 playerVal = new Vector3(moveLR, 0, moveFB);
        if (player.isGrounded)
        {
            // A small downward push keeps the controller touching the ground, so isGrounded stays
            // true on the next frame.
            verticalVelocity = -gravity * Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Space) || CnControls.CnInputManager.GetButtonDown("jump"))
                verticalVelocity = jumpForce;
        }
        else
        {
            // With gravity 14 and jumpForce 7, a jump rises for 0.5 seconds before vertical speed
            // turns negative.
            verticalVelocity -= gravity * Time.deltaTime;
        }
        playerVal.y = verticalVelocity; //Yukarı zıplarken sürgülemeyi önlemek için
        moveFB = CnControls.CnInputManager.GetAxis("Vertical") * speed;
        moveLR = CnControls.CnInputManager.GetAxis("Horizontal") * speed;
        rotX = CnControls.CnInputManager.GetAxis("mX") * sensitivity;
        rotY = CnControls.CnInputManager.GetAxis("mY") * sensitivity;
        transform.Rotate(0, rotX, 0);
        // Rotates the local input by the body's yaw into world space before moving.
        playerVal = transform.rotation * playerVal;
        player.Move(playerVal * Time.deltaTime);
        currentCameraRotationX -= rotY;
        currentCameraRotationX = Mathf.Clamp(currentCameraRotationX, -cameraRotationLimit, cameraRotationLimit);
        cam.transform.localEulerAngles = new Vector3(currentCameraRotationX, 0, 0);
    }
}

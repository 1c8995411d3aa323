/*
 * Moves the player with physics forces along the orientation transform's axes and toggles a pause
 * menu with Escape. Input is read in Update and applied in FixedUpdate through shared fields.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private float moveSpeed;
    [SerializeField] private Transform orientation;

    private float _horizontalInput;
    private float _verticalInput;


    private Vector3 _moveDirection;

    private Rigidbody _rb;

    [SerializeField] private GameObject pauseMenu;
  
    /// <summary>
    /// Set on the press and cleared on release, so holding Escape toggles the menu only once.
    /// </summary>
    private bool _escapeKeyPressed = false;


    private void Start()
    {
        _rb = GetComponent<Rigidbody>();
        _rb.freezeRotation = true;
        _rb.drag = 0.5f;
    }
    private void Update()
    {
        //Entrada do teclado
        MyInput();

        if (Input.GetKeyDown(KeyCode.Escape) && !_escapeKeyPressed)
        {
            _escapeKeyPressed = true;

            if (pauseMenu.activeSelf)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;

                pauseMenu.SetActive(false);
                Time.timeScale = 1;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;

                pauseMenu.SetActive(true);
                // Time scale 0 stops scaled time and physics while the menu is open; closing it
                // restores 1.
                Time.timeScale = 0;
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            _escapeKeyPressed = false;
        }
    }
    private void FixedUpdate()
    {
        MovePlayer();
    }

    private void MyInput()
    {
        _horizontalInput = Input.GetAxisRaw("Horizontal");
        _verticalInput = Input.GetAxisRaw("Vertical");

    }

    private void MovePlayer()
    {
        // Normalizing gives the same force for diagonal and straight input; e.g. forward plus
        // right has length about 1.41 before normalizing.
        _moveDirection = orientation.forward * _verticalInput + orientation.right * _horizontalInput;
        _rb.AddForce(_moveDirection.normalized * moveSpeed, ForceMode.Force);

    }

}

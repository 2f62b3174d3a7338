/*
 * Moves a CharacterController using the last input handed to OnMoveInput. It turns the character
 * toward the move direction and switches the run animation and particles on or off. While the
 * component is disabled, Update does not run and no movement is applied.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
    public float moveSpeed = 5f;
    private Animator anim;
    private float horizontal;
    private float vertical;
    private int id;
    CharacterController characterController;
    public ParticleSystem running;

    void Awake()
    {
        characterController = gameObject.GetComponent<CharacterController>();
        anim = gameObject.GetComponent<Animator>();
        characterController.center = new Vector3(0, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 movement = Vector3.forward * -vertical + Vector3.right * -horizontal;
        Vector3 mov = (movement * moveSpeed) * Time.deltaTime;
        characterController.Move(mov);

        if (mov != Vector3.zero)
        {
            anim.SetBool("isRunning", true);
            running.Play();
        }
        else
        {
            anim.SetBool("isRunning", false);
            running.Stop();
        }
        // The turn limit is in radians per frame. For example, moveSpeed 5 at 60 frames per second
        // allows about 0.083 radians, near 4.8 degrees.
        float maxRadiansFrameDelta = moveSpeed * Time.deltaTime;
        Vector3 newDirection = Vector3.RotateTowards(transform.forward, movement, maxRadiansFrameDelta, 0f);
        transform.rotation = Quaternion.LookRotation(newDirection);
    }

    public void OnMoveInput(float _vertical, float _horizontal)
    {
        horizontal = _horizontal;
        vertical = _vertical;
    }
}

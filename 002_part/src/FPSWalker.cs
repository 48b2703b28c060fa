/*
 * Moves a CharacterController from the Horizontal, Vertical and Jump inputs, which are read only
 * while grounded, and applies gravity on every fixed step.
 */
using System;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{
    public float speed = 6f;
    public float jumpSpeed = 8f;
    public float gravity = 20f;
    private Vector3 moveDirection = Vector3.zero;
    private bool grounded = false;
    public void FixedUpdate ()
    {
        // In the air the last horizontal velocity is kept, so input cannot steer mid-jump.
        if (grounded) {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;
        }
        // Vertical speed keeps building: with gravity 20 and a 0.02 s step it drops by 0.4 on each
        // step.
        moveDirection.y = moveDirection.y - gravity * Time.deltaTime;
        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        var flags = controller.Move(moveDirection * Time.deltaTime);
        grounded = ((flags & CollisionFlags.CollidedBelow) != 0);
    }
}

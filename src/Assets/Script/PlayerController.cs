/*
 * Reads input each frame and drives a 2D rigidbody for walking, jumping and ladder climbing.
 * Update samples the axes and the ground circle, switches gravity for ladders and flags a jump
 * request. It then updates facing and the animator parameters. FixedUpdate applies the stored
 * movement through MovePlayer only while _canMove is true, and otherwise holds the body still.
 * _canMove and _isJumping are public, so other scripts can lock movement and check or trigger
 * jumps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Rigidbody2D _rigidbody;
    public SpriteRenderer _spriteRenderer;
    public Transform _groundCheck;
    public float _groundCheckRadius;
    public LayerMask _collisionLayer;
    public Animator _animator;

    public float _moveSpeed = 250f;
    public float _jumpForce = 300f;
    /// <summary>
    /// Holds the running state that SmoothDamp reads and writes each physics step, so it must
    /// persist between calls.
    /// </summary>
    private Vector3 _velocity = Vector3.zero;
    public bool _canMove = true;
    public bool _isJumping;
    /// <summary>
    /// Blocks a second impulse during the 0.1 s after Jump, until JumpTiming clears it.
    /// </summary>
    private bool _hadJumped;
    private bool _isGrounded;
    private bool _isClimbing;
    public bool _isOnLadder;
    private float _horizontalMovement;
    private float _verticalMovement;

    private void Update()
    {
        // Check if character touch the ground
        _isGrounded = Physics2D.OverlapCircle(_groundCheck.position, _groundCheckRadius, _collisionLayer);
        // The value is scaled per frame. Full input at 60 fps gives 1 × 250 × 0.0167 ≈ 4.2, which
        // MovePlayer later uses directly as a velocity.
        _horizontalMovement = Input.GetAxis("Horizontal") * _moveSpeed * Time.deltaTime;

        if (_isOnLadder)
        {
            _isClimbing = true;
            // With gravity off, vertical motion on the ladder comes only from the Vertical axis.
            _rigidbody.gravityScale = 0f;
            _verticalMovement = Input.GetAxis("Vertical") * _moveSpeed * Time.deltaTime;
        }
        else
        {
            _verticalMovement = 0f;
            _isClimbing = false;
            _rigidbody.gravityScale = 1;
        }

        // Jump
        if (Input.GetButtonDown("Jump") && _isGrounded && _canMove)
        {
            _isJumping = true;
        }

        // This runs after the jump check, so the jump uses the overlap result. SetAnimation sees
        // the value replaced from vertical input.
        IsGroundedOrInLadder(_verticalMovement);

        Flip(_rigidbody.velocity.x);

        SetAnimation(_horizontalMovement, _verticalMovement);
    }

    private void FixedUpdate()
    {
        if (_canMove)
        {
            MovePlayer();
        }
        else
        {
            // Zeroing the velocity each step keeps the rigidbody from adding motion while movement
            // is locked, for example during the knockback tween.
            _rigidbody.velocity = Vector3.zero;
        }
    }

    // Move the player
    private void MovePlayer()
    {
        Vector3 targetVelocity;

        if (!_isClimbing)
        {
            targetVelocity = new Vector2(_horizontalMovement, _rigidbody.velocity.y);

            // An impulse is applied once per request. Later steps inside the 0.1 s window fall to
            // the else branch and clear _isJumping.
            if (_isJumping && !_hadJumped)
            {
                Jump();
            }
            else
            {
                _isJumping = false;
            }
        }
        else
        {
            targetVelocity = new Vector2(_horizontalMovement, _verticalMovement);
        }

        _rigidbody.velocity = Vector3.SmoothDamp(_rigidbody.velocity, targetVelocity, ref _velocity, .05f);
    }

    public void Jump()
    {
        _isJumping = true;
        _hadJumped = true;

        _rigidbody.AddForce(new Vector2(0, _jumpForce), ForceMode2D.Impulse);

        StartCoroutine(JumpTiming());
    }

    private IEnumerator JumpTiming()
    {
        yield return new WaitForSeconds(.1f);

        _hadJumped = false;
        _isJumping = false;
    }

    // Flip the player to left and right
    private void Flip(float velocity)
    {
        // The ±0.1 dead zone keeps the last facing when the body is nearly still.
        if (velocity > 0.1f)
        {
            _spriteRenderer.flipX = false;
        }
        else if (velocity < -0.1f)
        {
            _spriteRenderer.flipX = true;
        }
    }

    private void IsGroundedOrInLadder(float verticalMovement)
    {
        // Check if vertical movement > 0.2f to know if the player is in the ladder
        // or is grounded (on the ground)
        if (Mathf.Abs(verticalMovement) > 0.2f)
        {
            _isGrounded = false;
        }
        else
        {
            _isGrounded = true;
        }
    }

    private void SetAnimation(float horizontalMovement, float verticalMovement)
    {
        if (!_isGrounded && _isOnLadder)
        {
            _animator.SetBool("IsOnLadder", true);
        }
        else
        {
            _animator.SetBool("IsOnLadder", false);
        }

        _animator.SetFloat("Speed", Mathf.Abs(horizontalMovement));
        _animator.SetFloat("ClimbingSpeed", Mathf.Abs(verticalMovement));
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(_groundCheck.position, _groundCheckRadius);
    }
}

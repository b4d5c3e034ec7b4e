/*
 * Moves a CharacterController each physics step from the Vertical and Horizontal axes, turns it to
 * face the input, and asks an optional AnimationController to run or idle. Start must cache the
 * controller before FixedUpdate runs.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour {

    private Vector3 _lastDirection;

    [SerializeField]
    private float _currentSpeed;

    [SerializeField]
    private Animation _animation;

    private CharacterController _controller;

    public AnimationController _animatorControler;

    #region MonoBehavior

    void Start ( ) {
        _controller = GetComponent<CharacterController> ( );
    }

    void FixedUpdate ( ) {
        Vector3 _direction;
        _direction = new Vector3 ( );
        _direction.y = 0.0f;
        _direction.x = Input.GetAxis ( "Vertical" );
        // Vertical drives world x and negated Horizontal drives z; normalizing turns (1,0,1) into
        // about (0.707,0,0.707).
        _direction.z = Input.GetAxis ( "Horizontal") * -1.0f;
        _direction.Normalize ( );

        if ( _direction != Vector3.zero ) {
            _controller.transform.forward = _direction;
            if ( _animatorControler ) {
                _animatorControler.Run ( );
            }
        } else {
            if ( _animatorControler ) {
                _animatorControler.Idle ( );
            }
        }
        // Gravity's y replaces the zero y after the facing check, then is scaled by speed and
        // delta time along with the horizontal move.
        _direction.y = Physics.gravity.y;
        _controller.Move ( _direction * _currentSpeed * Time.deltaTime );
    }

    #endregion
}

/*
 * Tracks an object's health and reports hits and death through callbacks its owner supplies.
 * Initialize must run before Attack: it sets the callbacks, fills current health and finds an
 * AnimationController. IsDead reads true until Initialize runs.
 */
using UnityEngine;

public class KillableObject : MonoBehaviour {

    public delegate void OnElementDead();
    public delegate void OnElementHit();

    [SerializeField]
    private float _health;
    [SerializeField]
    private AnimationController _animationController;

    private float _currentHealth;
    private bool _isDead = true;  

    protected OnElementDead _deadCallback;
    protected OnElementHit _hitCallback;

    public bool IsDead {
        get {
            return _isDead;
        }
    }

    /// <summary>
    /// The hit animation plays on every attack, lethal or not. Example: with health 10, Attack(4)
    /// leaves 6 and calls the hit callback; Attack(6) then reaches 0 and calls only the dead
    /// callback.
    /// </summary>
    public void Attack(float pDamage) {
        _animationController.OnHit();
        _currentHealth -= pDamage;
        if ( _currentHealth <= 0 ) {
            _isDead = true;
            if ( null != _deadCallback ) {
                _deadCallback ( );
            }
        } else if ( null != _hitCallback ) {
            _hitCallback ( );
        }
    }

    public void Initialize(float pHealth, OnElementDead pDeadCallBack, OnElementHit pHitCallBack) {
        _deadCallback = pDeadCallBack;
        _hitCallback = pHitCallBack;
        _health = pHealth;
        _currentHealth = _health;
        _isDead = false;
        AssignAnimationController ( );
    }

    /// <summary>
    /// Uses the health set in the inspector.
    /// </summary>
    public void Initialize(OnElementDead pDeadCallBack, OnElementHit pHitCallBack) {
        Initialize ( _health, pDeadCallBack, pHitCallBack );
    }

    private void AssignAnimationController() {
        if ( !_animationController ) {
            _animationController = gameObject.GetComponent<AnimationController> ( );
        }
    }
}

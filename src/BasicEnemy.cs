using UnityEngine;

/// <summary>
/// A pooled enemy: the spawning system activates it, it chases and strikes its target, and on
/// death it goes back to the pool and frees its spawn slot.
/// </summary>
public class BasicEnemy : MonoBehaviour {
    /// <summary>
    /// In the order of LevelController.LevelType.
    /// </summary>
    public enum EnemyType {
        ZOMBIE_ENEMY,
        DRACULA_ENEMY,
        JSON_ENEMY
    }

    [SerializeField]
    private EnemyType _enemyType;
    [SerializeField]
    private float _speed;
    [SerializeField]
    private float _damage;
    [SerializeField]
    private float _attackRange;
    [SerializeField]
    private float _attackRate;

    private SpawningSystem _spawningSystem;
    private KillableObject _target;
    private KillableObject _healthController;
    private AnimationController _animationController;
    private float _refreshTargetRate;
    private float _nextRefreshTime;
    private float _nextAttackTime;
    private Vector3 _destination;
    private bool _isOnAction;

    public bool IsEnemyOnAction {
        get {
            return _isOnAction;
        }
    }

    public void ActivateEnemy(SpawningSystem pSpawningSystem, float pRefreshTargetRate, KillableObject pTarget) {
        _spawningSystem = pSpawningSystem;
        _refreshTargetRate = pRefreshTargetRate;
        _target = pTarget;
        gameObject.SetActive ( true );
        _healthController = GetComponent<KillableObject> ( );
        _animationController = GetComponent<AnimationController> ( );
        _healthController.Initialize ( Die, null );
        _nextRefreshTime = Time.time;
        _isOnAction = true;
    }

    void FixedUpdate ( ) {
        if ( !_isOnAction ) {
            return;
        }
        // The target's position is taken only every refresh period, so a lower rate tracks closer.
        if ( Time.time >= _nextRefreshTime ) {
            _destination = _target.transform.position;
            _nextRefreshTime = Time.time + _refreshTargetRate;
        }
        if ( Vector3.Distance ( transform.position, _target.transform.position ) <= _attackRange ) {
            if ( !_target.IsDead && Time.time >= _nextAttackTime ) {
                _nextAttackTime = Time.time + _attackRate;
                _animationController.Attack ( );
                _target.Attack ( _damage );
            }
            return;
        }
        _destination.y = transform.position.y;
        Vector3 _direction = _destination - transform.position;
        float _remaining = _direction.magnitude;
        _direction.Normalize ( );
        if ( _direction != Vector3.zero ) {
            transform.forward = _direction;
        }
        transform.position += _direction * Mathf.Min ( _speed * Time.deltaTime, _remaining );
        _animationController.Run ( );
    }

    /// <summary>
    /// The same death as a killing blow, without the blow.
    /// </summary>
    public void ExternalKill() {
        Die ( );
    }

    private void Die() {
        _isOnAction = false;
        _animationController.Dead ( );
        _spawningSystem.EnemyDied ( );
        PoolingController.Instance ( ).AddEnemy ( _enemyType, gameObject );
        gameObject.SetActive ( false );
    }
}

/*
 * Keeps a stack of idle enemy objects per enemy type and hands them out, instantiating a prefab
 * when a stack is empty. Start creates the stacks for the dracula, JSON and zombie types, so
 * GetEnemy and AddEnemy need Start to have run. Other code reaches the pool through the static
 * Instance lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolingController : MonoBehaviour {

    [SerializeField]
    private Dictionary<BasicEnemy.EnemyType, Stack<GameObject>> _enemiesPool;

    [SerializeField]
    private BasicEnemy _zombieEnemy;
    [SerializeField]
    private BasicEnemy _draculaEnemy;
    [SerializeField]
    private BasicEnemy _jsonEnemy;

    private static PoolingController _instance;

    /// <summary>
    /// Finds the tagged pool object once and caches it; Unity's object test treats a destroyed
    /// cached instance as missing, so the lookup runs again. Logs an error and returns null if
    /// there is no pool object.
    /// </summary>
    public static PoolingController Instance() {
        if ( !_instance ) {
            GameObject _pooling = GameObject.FindGameObjectWithTag ( Definitions.POOLING_CONTROLLER_TAG );
            if ( _pooling ) {
                _instance = _pooling.GetComponent<PoolingController> ( );
            }
        }
        if ( !_instance ) {
            Debug.LogError ( "There is not pooling controller in the game" );
        }
        return _instance;
    }

	// Use this for initialization
	void Start () {
        _enemiesPool = new Dictionary<BasicEnemy.EnemyType, Stack<GameObject>> ( );
        _enemiesPool.Add ( BasicEnemy.EnemyType.DRACULA_ENEMY, new Stack<GameObject> ( ) );
        _enemiesPool.Add ( BasicEnemy.EnemyType.JSON_ENEMY , new Stack<GameObject> ( ) );
        _enemiesPool.Add ( BasicEnemy.EnemyType.ZOMBIE_ENEMY , new Stack<GameObject> ( ) );
	}

    public BasicEnemy GetEnemy(BasicEnemy.EnemyType pType) {
        GameObject _enemy = null;
        // A type with no stack from Start makes the indexer throw KeyNotFoundException.
        if ( _enemiesPool [ pType ].Count > 0 ) {
            _enemy = _enemiesPool [ pType ].Pop ( );
        }
        // A popped object that is null or destroyed falls through to a fresh instance; a pooled
        // object is returned as it was pushed, with no reset.
        if ( _enemy ) {
            return _enemy.GetComponent<BasicEnemy> ( );
        }
        _enemy = (GameObject) Instantiate ( GetEnemyPrefab ( pType ) );
        return _enemy.GetComponent<BasicEnemy>();
    }

    public void AddEnemy(BasicEnemy.EnemyType pType, GameObject pEnemy) {
        _enemiesPool [ pType ].Push ( pEnemy );
    }

    private GameObject GetEnemyPrefab(BasicEnemy.EnemyType pType) {
        switch ( pType ) {
            case BasicEnemy.EnemyType.DRACULA_ENEMY:
                return _draculaEnemy.gameObject;
            case BasicEnemy.EnemyType.JSON_ENEMY:
                return _jsonEnemy.gameObject;
            case BasicEnemy.EnemyType.ZOMBIE_ENEMY:
                return _zombieEnemy.gameObject;
            default:
                return _zombieEnemy.gameObject;
        }
    }
}

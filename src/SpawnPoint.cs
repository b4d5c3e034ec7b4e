/*
 * Places a pooled enemy at this point or at its door, but only when the point is off cooldown and
 * the main character is beyond the minimum distance. Initialize must run before Spawn, because it
 * sets the enemy type, the owning system whose SpawnRate times the cooldown, and the character
 * transform that SpaceToCreate reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField] private BasicEnemy.EnemyType _spawnEnemyType;
    [SerializeField] private Transform _spawnDoor;

    private SpawningSystem _spawningSystem;
    private PoolingController _poolingController;

    private bool _isAvailable;

    private Transform _mainCharacter;

    public bool IsAvailable
    {
        get { return _isAvailable; }
    }

    void Awake()
    {
        _poolingController = PoolingController.Instance();
    }

    public BasicEnemy Spawn()
    {
        if (_poolingController)
        {
            // A successful spawn marks the point unavailable and starts a coroutine that frees it
            // again after SpawnRate seconds.
            if (SpaceToCreate() && _isAvailable)
            {
                var myEnemy = _poolingController.GetEnemy(_spawnEnemyType);

                // Without a door transform, the enemy appears at the point itself.
                if (!_spawnDoor) myEnemy.transform.position = transform.position;

                else myEnemy.transform.position = _spawnDoor.position;
                _isAvailable = false;

                StartCoroutine(StartCoolDown());
                return myEnemy;
            }

            // A null result here means the point is cooling down or the player is too close, not
            // that an error occurred.
            return null;
        }

        Debug.LogError("The spawning is not return an object");
        return null;
    }

    bool SpaceToCreate()
    {
        if (Vector3.Distance(transform.position, _mainCharacter.position) >
            Definitions.MIN_DISTANCE_FOR_PLAYER_TO_CREATE_ENEMY)
        {
            return true;
        }

        return false;
    }

    public void Initialize(BasicEnemy.EnemyType pType, SpawningSystem pController)
    {
        _spawnEnemyType = pType;
        _spawningSystem = pController;
        _isAvailable = true;

        // The character is looked up only once, and later Initialize calls reuse it.
        if (!_mainCharacter)
        {
            var character = MainCharacter.GetMainCharacter(_spawnEnemyType);

            if (character)
            {
                _mainCharacter = character.transform;
            }

            if (!_mainCharacter)
            {
                Debug.LogError("There is not main character on the scene, it has to have the Player TAG");
            }
        }
    }

    IEnumerator StartCoolDown()
    {
        yield return new WaitForSeconds(_spawningSystem.SpawnRate);
        _isAvailable = true;
    }

    private void OnDisable()
    {
        // Stopping the cooldown here leaves _isAvailable false until Initialize runs again.
        StopAllCoroutines();

    }

}

/*
 * Drives spawning for one enemy type. While active, each FixedUpdate tries one spawn through a
 * randomly picked SpawnPoint until the live count reaches the cap, and EnemyDied lowers that
 * count. StartGenerating first runs Initialize, which scales the difficulty for the round, finds
 * the main character and its KillableObject, and hands this system to every spawn point.
 */
using UnityEngine;


public class SpawningSystem : MonoBehaviour
{
    [SerializeField] private SpawnPoint[] _spawnPotints;
    [SerializeField] private BasicEnemy.EnemyType _enemyType;
    [SerializeField] private float _spawnPointsRate = 1f;
    [SerializeField] private float _enemiesRefreshTargetRate = 1f;
    [SerializeField] private float _maxNumberOfEnemies;
    private float _spawnedEnemies;
    [SerializeField] private Transform _mainCharecter;
    private bool _isActive;

    private KillableObject _mainCharacterKillableObject;
    public int _numberRounds = 1;

    public float SpawnRate
    {
        get { return _spawnPointsRate; }
    }

    void FixedUpdate()
    {
        // When a point returns null, the count stays the same and the attempt repeats on the next
        // physics step.
        if (_isActive && _spawnedEnemies < _maxNumberOfEnemies)
        {
            GenerateEnemy();
        }
    }

    public void Initialize()
    {
        if (_numberRounds > 1)
        {
            // The increases build on each other: from the second and third starts the cap gains 10
            // and then 15 more.
            _maxNumberOfEnemies += 5 * _numberRounds;
            // With a refresh rate of 1, subtracting 2 goes below zero, so the 0.1 floor applies.
            _enemiesRefreshTargetRate = Mathf.Max(0.1f,_enemiesRefreshTargetRate - 2f);
            // The spawn point cooldown is derived from the already reduced refresh rate, so a
            // refresh rate of 0.1 gives the 0.5 floor.
            _spawnPointsRate = Mathf.Max(0.5f, _enemiesRefreshTargetRate - 2f);
        }
        // Each start is a new round, so scaling begins with the second.
        _numberRounds++;
        
        
        if (!_mainCharecter)
        {
            var character = MainCharacter.GetMainCharacter(_enemyType);

            if (character)
            {
                _mainCharecter = character.transform;
                _mainCharacterKillableObject = _mainCharecter.GetComponent<KillableObject>();

                if (!_mainCharacterKillableObject)
                {
                    Debug.LogError("Main character is not marked as simeting you can kill");
                }
            }
        }

        foreach (var item in _spawnPotints) { item.Initialize(_enemyType, this); }
    }

    void GenerateEnemy()
    {
        var selectedPoint = CalculatePoint();
        var myEnemy = selectedPoint ? selectedPoint.Spawn() : null;

        if (myEnemy)
        {
            // The enemy receives this system, the refresh rate and the character's KillableObject,
            // which is null if the character has none.
            myEnemy.ActivateEnemy(this, _enemiesRefreshTargetRate, _mainCharacterKillableObject);
            _spawnedEnemies++;
        }
    }

    public void EnemyDied()
    {
        // A call made while the count is zero changes nothing, so the count never drops below zero
        // here.
        if (_spawnedEnemies > 0) _spawnedEnemies--;
        else if (_spawnedEnemies < 0)
        {
            Debug.LogWarning("There is someting wromg with spawning of the enemies");
        }
    }

    /// <summary>
    /// Uniform pick; returns null with no points, and GenerateEnemy then spawns nothing.
    /// </summary>
    protected virtual SpawnPoint CalculatePoint()
    {
        if (_spawnPotints.Length > 0)
        {
            return _spawnPotints[Random.Range(0, _spawnPotints.Length)];
        }

        Debug.LogError("There are not spawn points assigned to the level");
        return null;
    }

    public void StartGenerating()
    {
        Initialize();
        _isActive = true;
    }

    public void StopGenerating()
    {
        // The live count is kept, so a later StartGenerating resumes against it.
        _isActive = false;
    }

}

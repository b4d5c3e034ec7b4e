/*
 * Runs one combat level. On Start it activates every object under the scene root, arms the clock
 * with LevelCleared as its callback, points the player's game-over delegate at GameOver and starts
 * enemy spawning. GameOver and LevelCleared stop spawning and load a scene by name. ActivateLevel
 * and DeactivateLevel are virtual, so subclasses such as RoomController can replace this setup.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
    public enum LevelType {
        ZOMBIE_LEVEL,
        VAMPIRE_LEVEL,
        JSON_LEVEL
    }

    public static float _ingameTime = 20.0f;
    public static float _ingameIncreasing = 5.0f;
    /// <summary>
    /// Static, so it carries over scene loads; each ActivateLevel adds _ingameIncreasing, giving
    /// 30, then 35, then 40 and so on across activations.
    /// </summary>
    public static float _ingameCurrentTime = 30.0f;

    [SerializeField]
    protected SceneController _navigationCOntroller;
    [SerializeField]
    protected SpawningSystem _spawnController;
    [SerializeField]
    protected MainCharacter _mainCharacter;
    [SerializeField]
    protected ClockController _clockController;

    public TransitionHelper transitioHelper;
    public LevelType levelType;
    public Camera mainCamera;

    void Start ( ) {
        ActivateLevel ( );
    }
    
    public void StartGame() {
        _spawnController.StartGenerating ( );
    }

    public void GameOver() {
        _spawnController.StopGenerating ( );
        Application.LoadLevel ( "Game_Over" );
    }

    public void LevelCleared() {
        KillAllEnemies ( );
        _spawnController.StopGenerating ( );
        Application.LoadLevel ( "Test_Input" );
    }

    private void KillAllEnemies() {
        string _tag;
        if ( levelType == LevelType.ZOMBIE_LEVEL ) {
            _tag = Definitions.ENEMY_ZOMBIE_TAG;
        } else if ( levelType == LevelType.VAMPIRE_LEVEL ) {
            _tag = Definitions.ENEMY_DRACULA_TAG;
        } else {
            _tag = Definitions.ENEMY_JSON_TAG;
        }

        GameObject[ ] _enemies = GameObject.FindGameObjectsWithTag ( _tag );
        foreach(GameObject _enemy in _enemies) {
            BasicEnemy _status = _enemy.GetComponent<BasicEnemy> ( );
            // Only enemies that have a BasicEnemy component and report being on action are killed;
            // the rest are left as they are.
            if ( _status && _status.IsEnemyOnAction ) {
                _status.ExternalKill ( );
            }
        }
    }

    private void ChangeToRoom() {
        _navigationCOntroller.GoToLevel ( SceneController.LEVEL_TYPE.ROOM_LEVEL );
    }
    
    public virtual void ActivateLevel() {
        for ( int _idx = 0 ; _idx < transform.root.childCount ; _idx++ ) {
            transform.root.GetChild ( _idx ).gameObject.SetActive ( true );
        }
        _clockController.Initialize ( _ingameCurrentTime , LevelCleared );
        _ingameCurrentTime += _ingameIncreasing;
        _mainCharacter.onGameOverDelegate = GameOver;
        StartGame ( );
    }

    public virtual void DeactivateLevel() {

    }
}

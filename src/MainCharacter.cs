/*
 * Links the player's health, attack and animation components. Start registers death and hit
 * handlers with its KillableObject and activates attacking, and releasing Use triggers an attack.
 * On death it plays the dead animation and calls onGameOverDelegate, which
 * LevelController.ActivateLevel points at GameOver.
 */
using UnityEngine;

public class MainCharacter : MonoBehaviour {

    public delegate void OnGameOver();

    [SerializeField]
    private KillableObject _healthController;
    [SerializeField]
    private AttackingPlayer _attackAction;
    [SerializeField]
    private AnimationController _animationController;

    public BasicEnemy.EnemyType fightType;
    public OnGameOver onGameOverDelegate;

    void Start ( ) {
        Initialize ( );
    }

    private void Initialize() {
        if ( !_healthController ) {
            _healthController = GetComponent<KillableObject> ( );
            if ( !_healthController ) {
                Debug.LogError ( "Main Character is not marked as a killable object" );
            }
        }
        // The two-argument overload keeps the health set on the KillableObject in the inspector.
        _healthController.Initialize ( OnCharacterDead, WasHit );
        if ( !_attackAction ) {
            _attackAction = GetComponent<AttackingPlayer> ( );
        }
        if ( _attackAction ) {
            _attackAction.ActivateAttack ( );
        }
    }

    void Update ( ) {
        // InventoryEntry.OnTriggerStay uses the same button release for pickups, so both can fire
        // in one frame.
        if ( Input.GetButtonUp ( "Use" ) ) {
            if ( _attackAction ) {
                _attackAction.Attack ( );
            }
            _animationController.Attack ( );
        }
    }

    private void OnCharacterDead() {
        _animationController.Dead ( );
        if ( onGameOverDelegate != null ) {
            onGameOverDelegate ( );
        }
    }

    private void WasHit() {
        _animationController.OnHit ( );
    }

    /// <summary>
    /// Finds the player by tag and returns null, with an error logged, when there is no tagged
    /// object or it has no MainCharacter component.
    /// </summary>
    public static MainCharacter GetMainCharacter(BasicEnemy.EnemyType pType) {
        GameObject _mainCharacter = GameObject.FindGameObjectWithTag ( Definitions.MAIN_CHARACTER_TAG );
        if ( _mainCharacter ) {
            MainCharacter _actions = _mainCharacter.GetComponent<MainCharacter> ( );
            if ( _actions ) {
                return _actions;
            }
        }
        Debug.LogError ( "Character type not found" );
        return null;
    }
}

using UnityEngine;

/// <summary>
/// The hero's blow with the inventory's weapon: enemies on action of the hero's fight type within
/// reach take the weapon's damage for the third of the reach they stand in.
/// </summary>
public class AttackingPlayer : MonoBehaviour {
    private bool _isActive;

    public void ActivateAttack() {
        _isActive = true;
    }

    public void Attack() {
        InventoryEntry _weapon = PlayerMain._inventory == null ? null : PlayerMain._inventory.Weapon;
        // The weapon was picked up in the room, whose objects are gone, so only the reference counts.
        if ( !_isActive || ReferenceEquals ( _weapon, null ) ) {
            return;
        }
        float _reach = PlayerAttributes.Instance.BaseRange + _weapon.rangeModifier;
        foreach ( GameObject _enemy in GameObject.FindGameObjectsWithTag ( EnemyTag ( GetComponent<MainCharacter> ( ).fightType ) ) ) {
            BasicEnemy _status = _enemy.GetComponent<BasicEnemy> ( );
            float _distance = Vector3.Distance ( transform.position, _enemy.transform.position );
            if ( !_status || !_status.IsEnemyOnAction || _distance > _reach ) {
                continue;
            }
            float _damage = _weapon.damageTerrible;
            if ( _distance <= _reach / 3.0f ) {
                _damage = _weapon.damageOptimum;
            } else if ( _distance <= _reach * 2.0f / 3.0f ) {
                _damage = _weapon.damageMid;
            }
            _enemy.GetComponent<KillableObject> ( ).Attack ( _damage );
        }
    }

    private static string EnemyTag(BasicEnemy.EnemyType pType) {
        switch ( pType ) {
            case BasicEnemy.EnemyType.DRACULA_ENEMY:
                return Definitions.ENEMY_DRACULA_TAG;
            case BasicEnemy.EnemyType.JSON_ENEMY:
                return Definitions.ENEMY_JSON_TAG;
            default:
                return Definitions.ENEMY_ZOMBIE_TAG;
        }
    }
}

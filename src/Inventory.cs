/*
 * Holds the player's collected powerup entries and current weapon entry, and sums powerup
 * modifiers by kind. The flag bits of each powerup choose which totals it counts toward, and its
 * Modifiers array supplies the amount, so one entry can add to several totals.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class Inventory {
    private List<InventoryEntry> _powerups;
    private InventoryEntry _weapon;

    public Inventory() {
        _powerups = new List<InventoryEntry> ( );
    }

    public void AddPowerUp(InventoryEntry pEntry) {
        _powerups.Add ( pEntry );
    }

    public InventoryEntry Weapon {
        get { return _weapon; }
        // Shows the outgoing weapon's renderer again, since pickup hid it; its collider stays
        // disabled.
        set {
            if ( _weapon != null ) {
                _weapon.objRenderer.enabled = true;
            }
            _weapon = value;
        }
    }

    private IEnumerable<InventoryEntry> GetHealthPowerup() {
        // A bit test, so an entry flagged Health|Speed matches both this and the speed query; the
        // filter runs lazily when enumerated.
        return _powerups.Where ( x => ( x.powerUp & PowerupModifier.Health ) == PowerupModifier.Health );
    }

    private IEnumerable<InventoryEntry> GetStaminaPowerup() {
        return _powerups.Where ( x => ( x.powerUp & PowerupModifier.Stamina ) == PowerupModifier.Stamina );
    }

    private IEnumerable<InventoryEntry> GetSpeedPowerup() {
        return _powerups.Where ( x => ( x.powerUp & PowerupModifier.Speed ) == PowerupModifier.Speed );
    }

    public float GetTotalModifier(PowerupModIndex _type) {
        float _result = 0.0f;
        IEnumerable <InventoryEntry> _modifiers = null;
        switch ( _type ) {
            case PowerupModIndex.HealthIdx:
                _modifiers = GetHealthPowerup ( );
                break;
            case PowerupModIndex.SpeedIdx:
                _modifiers = GetSpeedPowerup ( );
                break;
            case PowerupModIndex.StaminaIdx:
                _modifiers = GetStaminaPowerup ( );
                break;
        }
        // Example: A flagged Speed with speedMod 1.5 and B flagged Speed|Health with speedMod 0.5
        // give 2.0 for SpeedIdx; an empty list gives 0.
        foreach(InventoryEntry _powerUp in _modifiers) {
            // Modifiers is indexed by PowerupModIndex, as InventoryEntry.Start fills it.
            _result += _powerUp.Modifiers [ (int)_type ];
        }

        return _result;
    }
}

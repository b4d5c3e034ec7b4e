/*
 * A world item that carries powerup flags, weapon data and per-kind modifier amounts. Start copies
 * the three modifier fields into the indexed array that Inventory reads, and releasing Use inside
 * its trigger broadcasts the item to listeners such as PlayerMain.
 */
using UnityEngine;

public class InventoryEntry : MonoBehaviour {
    [EnumBit]
    public PowerupModifier powerUp;
    public ItemType itemType;
    public WeaponName weaponName;
    public Renderer objRenderer;

    public float attackSpeed;
    public float damageOptimum;
    public float damageMid;
    public float damageTerrible;
    public float rangeModifier;

    public float healthMod;
    public float staminaMod;
    public float speedMod;

    private float[ ] modifiers;

    public float[ ] Modifiers {
        get { return modifiers; }
    }

    void Start ( ) {
        // Slots follow PowerupModIndex; Modifiers stays null until Start runs.
        modifiers = new float[(int)PowerupModIndex.NumModifiers];
        modifiers [ (int)PowerupModIndex.HealthIdx ] = healthMod;
        modifiers [ (int)PowerupModIndex.SpeedIdx ] = speedMod;
        modifiers [ (int)PowerupModIndex.StaminaIdx ] = staminaMod;
        if ( objRenderer == null ) {
            objRenderer = GetComponentInChildren<Renderer> ( );
        }
    }

    void Update ( ) {

    }

    void OnTriggerStay(Collider pOther) {
        if ( Input.GetButtonUp ( "Use" ) ) {
            Messenger.Broadcast<InventoryEntry> ( "ItemPickup", this );
            // Disabling the collider and renderer stops further trigger events and repeat pickups;
            // Inventory.Weapon shows the renderer again when this weapon is replaced.
            collider.enabled = false;
            objRenderer.enabled = false;
        }
    }
   
}

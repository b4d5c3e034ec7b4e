/*
 * Drives the player. Each frame it reads the input axes, moves the CharacterController by the base
 * speed plus any speed powerups, and plays the run or idle clip. Start shows the unarmed model,
 * loads the shared PlayerAttributes once, creates the static Inventory once and subscribes to the
 * ItemPickup broadcasts that InventoryEntry sends. ItemPickup then stores powerups or swaps the
 * visible weapon model.
 */
using UnityEngine;

/// <summary>
/// Unity adds these components when the script is attached, so the GetComponent call in Start finds
/// a CharacterController.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (CharacterController))]
public class PlayerMain : MonoBehaviour {

    private Vector3 _lastDirection;

    [SerializeField]
    private float _currentSpeed;
    [SerializeField]
    private CharacterController _controller;
    [SerializeField]
    private PlayerAttributes _playerAttributes;
    [SerializeField]
    private Animation _animation;
	
    public GameObject weaponLess;
    public GameObject weaponAxe;
    public GameObject weaponCross;
    public GameObject weaponKnife;
    public GameObject currentState;

    private string assetPath = "Assets/scripts/Player/PlayerAttributes.asset";

    /// <summary>
    /// Static, so collected items survive scene reloads and are shared by every PlayerMain; Start
    /// creates it only once.
    /// </summary>
    public static Inventory _inventory = null;

    #region MonoBehaviour

    void Start () {
        weaponLess.SetActive(true);
        // The unarmed model is the one held, so the first weapon pickup hides it.
        currentState = weaponLess;
        weaponAxe.SetActive(false);
        weaponCross.SetActive(false);
        weaponKnife.SetActive(false);

        _controller = GetComponent<CharacterController> ( );

        if ( PlayerAttributes.Instance == null ) {
            _playerAttributes = (PlayerAttributes)Resources.LoadAssetAtPath ( assetPath , typeof ( PlayerAttributes ) );
            PlayerAttributes.Instance = _playerAttributes;
        }

        if ( _inventory == null ) {
            _inventory = new Inventory ( );
        }

        // Comes after _inventory is created, because ItemPickup writes into it.
        Messenger.AddListener<InventoryEntry> ( "ItemPickup" , ItemPickup );
        _animation = GetComponentInChildren<Animation> ( );
    }
	
    void Update () {
        Vector3 _direction;
        _direction = new Vector3();
        _direction.y = 0.0f;
        _direction.x = Input.GetAxis ( "Vertical" );
        _direction.z = Input.GetAxis ( "Horizontal") * -1.0f;
        _direction.Normalize ( );

        // Example: _currentSpeed 5 with speed powerups totalling 2 gives 7; with no powerups the
        // total is 0, so the base speed is used.
        float _speed = _currentSpeed + _inventory.GetTotalModifier ( PowerupModIndex.SpeedIdx );

        if ( _direction != Vector3.zero ) {
            _controller.transform.forward = _direction;
            // PlayMode.StopAll stops every other clip on the component, so run and idle don't play
            // together.
            _animation.Play ( "Ch_Run_Hero" , PlayMode.StopAll );
        }
        else {
            _animation.Play ( "Ch_Idle" , PlayMode.StopAll );
        }
        // Gravity's y is set after the facing check and is scaled by speed and delta time along
        // with the horizontal move.
        _direction.y = Physics.gravity.y;
        _controller.Move ( _direction * _speed * Time.deltaTime );
    }

    private void ItemPickup(InventoryEntry sender) {
        switch ( sender.itemType ) {
        // Powerups are only stored here; their effect comes from later GetTotalModifier sums, such
        // as the speed read in Update.
        case ItemType.Powerup:
            _inventory.AddPowerUp ( sender );
            break;
        case ItemType.Weapon:
            switch ( sender.weaponName ) {
            case WeaponName.Axe:
                // Hides the previous model before showing the new one, so the same weapon stays
                // shown; unknown weapon names change no model but still become the inventory weapon.
                if(currentState != null)
                    currentState.SetActive(false);
                if ( weaponAxe )
                    weaponAxe.SetActive(true);
                currentState = weaponAxe;
                break;
            case WeaponName.Cross:
                if(currentState != null)
                    currentState.SetActive(false);
                if ( weaponCross )
                    weaponCross.SetActive(true);
                currentState = weaponCross;
                break;
            case WeaponName.Knife:
                if(currentState != null)
                    currentState.SetActive(false);
                if ( weaponKnife )
                    weaponKnife.SetActive(true);
                currentState = weaponKnife;
                break;
            }
            _inventory.Weapon = sender;
            break;
        }

    }
    #endregion
}

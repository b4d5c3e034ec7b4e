/*
 * A ScriptableObject asset that holds the player's base stats as serialized fields behind plain
 * get/set properties, so the values can be edited in the inspector. One shared copy is reached
 * through the static Instance, which PlayerMain.Start fills by loading the asset while it is still
 * null.
 */
using UnityEngine;

public class PlayerAttributes : ScriptableObject {
    [SerializeField]
    private float _health;
    [SerializeField]
    private float _walkSpeed;
    [SerializeField]
    private float _runSpeed;
    [SerializeField]
    private float _stamina;
    [SerializeField]
    private float _movementSpeed;
    [SerializeField]
    private float _baseAttackSpeed;
    [SerializeField]
    private float _baseRange;

    private static PlayerAttributes _instance;

    /// <summary>
    /// Plain static field access with no lazy load: reads return null until PlayerMain.Start or
    /// another caller assigns it, and the value outlives scene loads.
    /// </summary>
    public static PlayerAttributes Instance {
        get { return PlayerAttributes._instance; }
        set { PlayerAttributes._instance = value; }
    }

    public float BaseAttackSpeed {
        get {
            return _baseAttackSpeed;
        }
        set {
            _baseAttackSpeed = value;
        }
    }

    public float BaseRange {
        get {
            return _baseRange;
        }
        set {
            _baseRange = value;
        }
    }

    public float Health {
        get {
            return _health;
        }

        set {
            _health = value;
        }
    }

    public float MovementSpeed {
        get {
            return _movementSpeed;
        }

        set {
            _movementSpeed = value;
        }
    }

    public float RunSpeed {
        get {
            return _runSpeed;
        }

        set {
            _runSpeed = value;
        }
    }

    public float Stamina {
        get {
            return _stamina;
        }

        set {
            _stamina = value;
        }
    }

    public float WalkSpeed {
        get {
            return _walkSpeed;
        }

        set {
            _walkSpeed = value;
        }
    }
}

// The host's part of Unity, over the stand-in in stubs/UnityEngine: builds the objects that each
// scene would hold, setting their serialized fields as a scene file would, and plays typed
// commands in frames of 0.02 s. Not a scene of the game: the game's scenes are not written.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main drives this class; Start rebuilds the world and Wait advances it, both through
/// Application's frame loop. Build is handed to Application as the scene builder, so every
/// LoadLevel builds its objects here, including loads the game itself makes.
/// </summary>
public static class Play {
    public const float FRAME_SECONDS = 0.02f;
    /// <summary>Scene names indexed by SceneController.LEVEL_TYPE.</summary>
    public static readonly string[ ] SCENES = { "Zombie_Level", "Vampire_Level", "Json_Level", "Test_Input" };
    /// <summary>
    /// Indexed by BasicEnemy.EnemyType: Enemy tags the pool's three templates with these, and
    /// Status counts active enemies under all three.
    /// </summary>
    private static readonly string[ ] ENEMY_TAGS = { Definitions.ENEMY_ZOMBIE_TAG, Definitions.ENEMY_DRACULA_TAG, Definitions.ENEMY_JSON_TAG };

    /// <summary>
    /// The cameras of the scene built last, which Status scans for an enabled one; Build empties it
    /// first, so a scene that builds no camera reports camera=-.
    /// </summary>
    private static Camera[ ] _cameras = new Camera[ 0 ];

    public static void Main(string[ ] pArgs) {
        // With no argument the game starts in Test_Input, whose index in SCENES equals ROOM_LEVEL,
        // so Build makes the room.
        Start ( pArgs.Length > 0 ? pArgs [ 0 ] : "Test_Input" );
        Console.WriteLine ( Status ( ) );
        for ( string _line ; ( _line = Console.ReadLine ( ) ) != null ; ) {
            string[ ] _words = _line.Split ( ' ', StringSplitOptions.RemoveEmptyEntries );
            // Each word after the first is parsed as an invariant-culture float; a word that fails
            // becomes NaN, and one NaN rejects the whole line.
            float[ ] _numbers = _words.Skip ( 1 ).Select ( x => float.TryParse ( x, NumberStyles.Float, CultureInfo.InvariantCulture, out float _value ) ? _value : float.NaN ).ToArray ( );
            // The key is the first word plus the count of numbers, so "move 0.5 -1" gives "move2",
            // while a bare "wait" gives "wait0" and is reported unknown. Empty lines and lines
            // with a bad number give an empty key.
            string _command = _words.Length > 0 && !_numbers.Any ( float.IsNaN ) ? _words [ 0 ] + _numbers.Length : "";
            if ( _command == "move2" ) {
                // Axes keep their values until set again, so one move keeps the hero walking
                // across later waits; "move 0 0" stops it.
                Input.SetAxis ( "Vertical", _numbers [ 0 ] );
                Input.SetAxis ( "Horizontal", _numbers [ 1 ] );
            } else if ( _command == "use0" ) {
                // RunFrame clears releases at the end of each frame, so this one is seen only in
                // the first frame of the next wait.
                Input.ReleaseButton ( "Use" );
            } else if ( _command == "wait1" && _numbers [ 0 ] >= 0f ) {
                Wait ( _numbers [ 0 ] );
                Console.WriteLine ( Status ( ) );
            } else {
                Console.WriteLine ( "unknown command: '" + _line + "' (move V H, use, wait S)" );
            }
        }
        Application.Quit ( );
    }

    /// <summary>Starts the game at a scene: one MessengerHelper, then the scene's objects, awake and started.</summary>
    public static void Start(string pScene) {
        // Quit clears any previous world and input first, so Start can be called again to begin at
        // another scene.
        Application.Quit ( );
        // Set before the load, because RunFrame calls the builder when it processes the pending
        // load.
        Application.sceneBuilder = Build;
        // The helper awakes and starts in the first frame, before the pending load at that frame's
        // end destroys every object not marked by DontDestroyOnLoad.
        new GameObject ( "MessengerHelper" ).AddComponent<MessengerHelper> ( );
        Application.LoadLevel ( pScene );
        // LoadLevel only queues the scene. This first frame builds it at its end, and the second
        // awakes and starts the new objects. Both frames have zero length, so Time.time stays
        // where it was.
        Application.RunFrame ( 0f );
        Application.RunFrame ( 0f );
    }

    public static void Wait(float pSeconds) {
        // Seconds are rounded to whole frames: 0.1 s runs 5 frames, and anything under 0.01 s runs
        // none.
        for ( int _frame = (int)Math.Round ( pSeconds / FRAME_SECONDS ) ; _frame > 0 ; _frame-- ) {
            Application.RunFrame ( FRAME_SECONDS );
        }
    }

    public static string Status() {
        // Only active objects are found, so a deactivated or missing hero prints hero=-.
        GameObject _hero = GameObject.FindGameObjectWithTag ( Definitions.MAIN_CHARACTER_TAG );
        KillableObject _life = _hero ? _hero.GetComponent<KillableObject> ( ) : null;
        // The inventory is a static field of PlayerMain, read even in levels with no PlayerMain;
        // the null-conditional reads below cover it being null.
        Inventory _inventory = PlayerMain._inventory;
        // Enemies counts only those on action, so the pool's inactive templates and the dead are
        // left out. The room's hero has no KillableObject, so dead prints - there.
        return string.Format ( CultureInfo.InvariantCulture, "t={0:F2} level={1} hero={2} clip={3} dead={4} enemies={5} weapon={6} speed+={7} camera={8}",
            Time.time, Application.loadedLevelName, _hero ? _hero.transform.position.ToString ( ) : "-",
            _hero ? _hero.transform.GetComponentInChildren<Animation> ( ).playing ?? "-" : "-", _life ? _life.IsDead.ToString ( ) : "-",
            ENEMY_TAGS.SelectMany ( GameObject.FindGameObjectsWithTag ).Count ( x => x.GetComponent<BasicEnemy> ( ).IsEnemyOnAction ),
            _inventory?.Weapon?.weaponName.ToString ( ) ?? "none", _inventory?.GetTotalModifier ( PowerupModIndex.SpeedIdx ) ?? 0f,
            _cameras.FirstOrDefault ( x => x && x.enabled )?.gameObject.name ?? "-" );
    }

    /// <summary>Sets serialized fields by name, as a scene file does: name, value, name, value.</summary>
    public static void Set(object pTarget, params object[ ] pFields) {
        // Pairs are read two at a time, so an odd count throws on the last name. GetField sees
        // only the type's own fields and public inherited ones. A name not found gives null, and
        // SetValue then throws. The value must fit the field's type.
        for ( int _idx = 0 ; _idx < pFields.Length ; _idx += 2 ) {
            pTarget.GetType ( ).GetField ( (string)pFields [ _idx ], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ).SetValue ( pTarget, pFields [ _idx + 1 ] );
        }
    }

    private static void Build(string pScene) {
        // A name not in SCENES gives -1 and builds no objects.
        int _level = Array.IndexOf ( SCENES, pScene );
        _cameras = new Camera[ 0 ];
        // Indexes 0 to 2 are levels, in the order of LevelController.LevelType and
        // BasicEnemy.EnemyType, so BuildLevel can cast the index to both.
        if ( _level == (int)SceneController.LEVEL_TYPE.ROOM_LEVEL ) {
            BuildRoom ( );
        } else if ( _level >= 0 ) {
            BuildLevel ( _level );
        }
    }

    private static void BuildRoom() {
        GameObject _room = new GameObject ( "Room" );
        // The room's hero gets PlayerMain and a Rigidbody but no KillableObject.
        GameObject _hero = Hero ( _room );
        _hero.AddComponent<Rigidbody> ( );
        PlayerMain _player = _hero.AddComponent<PlayerMain> ( );
        Set ( _player, "_currentSpeed", 2f );
        // The four weapon models are children of the hero, each holding only a Renderer.
        _player.weaponLess = Add<Renderer> ( _hero, "Unarmed model" ).gameObject;
        _player.weaponAxe = Add<Renderer> ( _hero, "Axe model" ).gameObject;
        _player.weaponCross = Add<Renderer> ( _hero, "Cross model" ).gameObject;
        _player.weaponKnife = Add<Renderer> ( _hero, "Knife model" ).gameObject;

        RoomController _controller = Add<RoomController> ( _room, "Room Controller" );
        SceneController _scenes = _controller.gameObject.AddComponent<SceneController> ( );
        // The same array instance as SCENES, so the SceneController's indexes and Build's always
        // agree.
        Set ( _scenes, "_sceneNames", SCENES );
        Set ( _controller, "_navigationCOntroller", _scenes );
        // The main camera sits at (0, 0, -6) and the TV camera at the origin; Status names the
        // first enabled one in this order.
        _cameras = new[ ] { Add<Camera> ( _room, "Main Camera", 0f, -6f ), Add<Camera> ( _room, "TV Camera" ) };
        _controller.mainCamera = _cameras [ 0 ];
        _controller.tvCamera = _cameras [ 1 ];
        _controller.tvLight = Add<Light> ( _room, "TV Light" );
        _controller.tvScreen = Add<Renderer> ( _room, "TV Screen" );
        _controller.tv_stories = Enumerable.Range ( 0, 3 ).Select ( x => new Material { name = "Story " + x } ).ToArray ( );
        _controller.playerControl = _player;

        // A few steps from where the room places the hero, beside the TV camera at the origin.
        InventoryEntry _axe = Item ( _room, "Axe", 2f, 0f );
        _axe.itemType = ItemType.Weapon;
        _axe.weaponName = WeaponName.Axe;
        // AttackingPlayer's reach is BaseRange plus rangeModifier. If BaseRange were 2, the reach
        // would be 3: an enemy 0.8 away takes 10, one 1.5 away takes 6, and one 2.5 away takes 3.
        _axe.damageOptimum = 10f;
        _axe.damageMid = 6f;
        _axe.damageTerrible = 3f;
        _axe.rangeModifier = 1f;
        InventoryEntry _speed = Item ( _room, "Speed power-up", -0.2f, -2f );
        _speed.itemType = ItemType.Powerup;
        _speed.powerUp = PowerupModifier.Speed;
        _speed.speedMod = 1f;
    }

    private static void BuildLevel(int pLevel) {
        GameObject _level = new GameObject ( SCENES [ pLevel ] );
        _cameras = new[ ] { Add<Camera> ( _level, "Main Camera", 0f, -6f ) };
        GameObject _hero = Hero ( _level );
        CharacterMovement _movement = _hero.AddComponent<CharacterMovement> ( );
        MainCharacter _character = _hero.AddComponent<MainCharacter> ( );
        KillableObject _life = _hero.AddComponent<KillableObject> ( );
        // The hero object has no Animation of its own, so AnimationController finds the one on the
        // "Hero model" child when it first plays.
        _movement._animatorControler = Animations ( _hero, "Ch_Run_Hero", "Ch_Idle", "Ch_Attack", "Ch_Hit", "Ch_Dead" );
        _hero.AddComponent<AttackingPlayer> ( );
        // The level index becomes the enemy type, so the hero fights the kind this level spawns,
        // and AttackingPlayer picks its target tag from it.
        _character.fightType = (BasicEnemy.EnemyType)pLevel;
        Set ( _movement, "_currentSpeed", 2f );
        Set ( _character, "_healthController", _life, "_animationController", _movement._animatorControler );
        Set ( _life, "_health", 100f );

        PoolingController _pool = Add<PoolingController> ( _level, "Pooling Controller" );
        _pool.gameObject.tag = Definitions.POOLING_CONTROLLER_TAG;
        // Every level gets all three templates, not only its own type; each is an inactive child
        // of the pool's object.
        Set ( _pool, "_zombieEnemy", Enemy ( _pool, 0 ), "_draculaEnemy", Enemy ( _pool, 1 ), "_jsonEnemy", Enemy ( _pool, 2 ) );
        SpawningSystem _spawning = Add<SpawningSystem> ( _level, "Spawning System" );
        // Two spawn points at (8, 0, 4) and (8, 0, -4), 8 units along x from the hero at the
        // origin.
        SpawnPoint[ ] _points = { Add<SpawnPoint> ( _level, "Spawn Point", 8f, 4f ), Add<SpawnPoint> ( _level, "Spawn Point", 8f, -4f ) };
        // The enemy type comes from the hero's fightType, so spawning and attacking agree on the
        // kind. Rate and cap are passed as floats, so those fields must be float, or SetValue
        // throws.
        Set ( _spawning, "_spawnPotints", _points, "_enemyType", _character.fightType, "_spawnPointsRate", 2f, "_maxNumberOfEnemies", 3f );

        LevelController _controller = Add<LevelController> ( _level, "Level Controller" );
        _controller.levelType = (LevelController.LevelType)pLevel;
        _controller.mainCamera = _cameras [ 0 ];
        Set ( _controller, "_spawnController", _spawning, "_mainCharacter", _character, "_clockController", _controller.gameObject.AddComponent<ClockController> ( ) );
    }

    /// <summary>An inactive enemy held by the pool, which copies it; not a child of the level's root.</summary>
    private static BasicEnemy Enemy(PoolingController pPool, int pType) {
        BasicEnemy _enemy = Add<BasicEnemy> ( pPool.gameObject, ENEMY_TAGS [ pType ] );
        _enemy.gameObject.tag = ENEMY_TAGS [ pType ];
        // Deactivated before any frame runs, so the template never awakes. Instantiate's copies
        // start with Awake and Start unrun.
        _enemy.gameObject.SetActive ( false );
        // On the enemy object itself, where GetComponentInChildren finds it before searching
        // children.
        _enemy.gameObject.AddComponent<Animation> ( );
        Set ( _enemy.gameObject.AddComponent<KillableObject> ( ), "_health", 20f );
        Animations ( _enemy.gameObject, "Run", "Idle", "Attack", "Hit", "Dead" );
        // Within 1.5 units an enemy strikes for 5 at most once a second. Beyond that it walks 2 ×
        // 0.02 = 0.04 units per frame.
        Set ( _enemy, "_enemyType", (BasicEnemy.EnemyType)pType, "_speed", 2f, "_damage", 5f, "_attackRange", 1.5f, "_attackRate", 1f );
        return _enemy;
    }

    private static GameObject Hero(GameObject pRoot) {
        // The hero starts at the root's origin, (0, 0, 0).
        GameObject _hero = Add<CharacterController> ( pRoot, "Hero" ).gameObject;
        _hero.tag = Definitions.MAIN_CHARACTER_TAG;
        Add<Animation> ( _hero, "Hero model" );
        return _hero;
    }

    private static InventoryEntry Item(GameObject pRoot, string pName, float pX, float pZ) {
        InventoryEntry _item = Add<InventoryEntry> ( pRoot, pName, pX, pZ );
        _item.gameObject.AddComponent<Renderer> ( );
        // A trigger, so each frame RunFrame sends OnTriggerStay to this item's behaviours whenever
        // another collider is close enough.
        _item.gameObject.AddComponent<Collider> ( ).isTrigger = true;
        return _item;
    }

    private static AnimationController Animations(GameObject pObject, params string[ ] pClips) {
        AnimationController _animations = pObject.AddComponent<AnimationController> ( );
        // Clips are taken by position: run, idle, attack, hit, dead. Fewer than five names throws
        // IndexOutOfRangeException.
        Set ( _animations, "_runClip", pClips [ 0 ], "_idleClip", pClips [ 1 ], "_attackClip", pClips [ 2 ], "_onHitClip", pClips [ 3 ], "_deadClip", pClips [ 4 ] );
        return _animations;
    }

    /// <summary>A child of pParent at (pX, 0, pZ) holding a T.</summary>
    private static T Add<T>(GameObject pParent, string pName, float pX = 0f, float pZ = 0f) where T : Component, new() {
        GameObject _object = new GameObject ( pName );
        // The parent link only serves GetComponentInChildren and root; the position set next is a
        // world position that ignores the parent.
        _object.transform.parent = pParent.transform;
        _object.transform.position = new Vector3 ( pX, 0f, pZ );
        // Nothing awakes here; Awake and Start wait for the next RunFrame.
        return _object.AddComponent<T> ( );
    }
}

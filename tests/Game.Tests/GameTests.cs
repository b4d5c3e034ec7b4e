/*
 * Runs whole scenes through the engine's frame loop and checks the game from outside: the story
 * room, pickups, inventory totals, hero movement and clips, the level clock, enemy blows, spawning
 * and melee hits. Each test begins with Start, which resets four static fields that outlive scene
 * loads and then has Play.Start load the scene. Time then advances through Play.Wait or single
 * Application.RunFrame calls while the tests set input axes and release the Use button. Enemies
 * are found by tag and kept only while on action. Health is read by reflection from
 * KillableObject's private field.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs played through the example's scenes and frames, as the host runs them. One class, since
/// the engine's state is shared.
/// </summary>
public class GameTests {
    /// <summary>Starts at a scene with the game's shared statics as a new run has them.</summary>
    private static GameObject Start(string pScene, int pStory = 0) {
        // These statics keep their values across tests and scene loads, so each one is reset
        // before the scene loads; the room test passes 3 and expects 1 once the level has loaded.
        RoomController._storyIndex = pStory;
        LevelController._ingameCurrentTime = 30.0f;
        PlayerMain._inventory = null;
        PlayerAttributes.Instance = null;
        Play.Start ( pScene );
        return GameObject.FindGameObjectWithTag ( Definitions.MAIN_CHARACTER_TAG );
    }

    /// <summary>
    /// One frame after the release is enough: the tests expect the pickup, the attack clip and the
    /// hits to show by the end of it.
    /// </summary>
    private static void Use() {
        Input.ReleaseButton ( "Use" );
        Application.RunFrame ( Play.FRAME_SECONDS );
    }

    private static string Clip(GameObject pHero) {
        return pHero.transform.GetComponentInChildren<Animation> ( ).playing;
    }

    private static BasicEnemy[ ] Enemies() {
        // Tagged enemies that are not on action are left out, so a killed enemy drops from the
        // count.
        return GameObject.FindGameObjectsWithTag ( Definitions.ENEMY_ZOMBIE_TAG ).Select ( x => x.GetComponent<BasicEnemy> ( ) ).Where ( x => x.IsEnemyOnAction ).ToArray ( );
    }

    private static float Health(Component pTarget) {
        // The private _currentHealth is read through reflection so tests can compare exact values
        // after hits.
        return (float)typeof ( KillableObject ).GetField ( "_currentHealth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic ).GetValue ( pTarget.GetComponent<KillableObject> ( ) );
    }

    private static void Tough(GameObject pHero) {
        // A million health keeps the hero alive while a test waits many seconds among enemies.
        Play.Set ( pHero.GetComponent<KillableObject> ( ), "_currentHealth", 1e6f );
    }

    [Fact]
    public void RoomShowsTheStoryThenGivesControlBackThenLoadsTheNextLevel() {
        GameObject _hero = Start ( "Test_Input", 3 );
        Assert.Contains ( "camera=TV Camera", Play.Status ( ) );
        Assert.False ( _hero.GetComponent<PlayerMain> ( ).enabled );
        Assert.Equal ( new Vector3 ( -0.2f, 0f, 0f ), _hero.transform.position );
        Assert.Equal ( 2f, PlayerAttributes.Instance.BaseRange );
        Play.Wait ( 3.02f );
        Assert.Contains ( "camera=Main Camera", Play.Status ( ) );
        Assert.True ( _hero.GetComponent<PlayerMain> ( ).enabled );
        Play.Wait ( 9.9f );
        Assert.Equal ( "Test_Input", Application.loadedLevelName );
        Play.Wait ( 0.2f );
        Assert.Equal ( "Zombie_Level", Application.loadedLevelName );
        Assert.Equal ( 1, RoomController._storyIndex );
    }

    [Fact]
    public void APickedUpPowerUpAddsItsSpeedOnceAndMessagesOutliveSceneLoads() {
        GameObject _hero = Start ( "Test_Input" );
        InventoryEntry _picked = null;
        Messenger.AddListener<InventoryEntry> ( "ItemPickup", x => _picked = x );
        Play.Wait ( 3.02f );
        Input.SetAxis ( "Horizontal", 1f );
        Play.Wait ( 0.9f );
        Input.SetAxis ( "Horizontal", 0f );
        Use ( );
        Assert.Equal ( PowerupModifier.Speed, _picked.powerUp );
        Assert.False ( _picked.collider.enabled || _picked.objRenderer.enabled );
        Assert.Equal ( 1f, PlayerMain._inventory.GetTotalModifier ( PowerupModIndex.SpeedIdx ) );

        Input.SetAxis ( "Vertical", 1f );
        float _start = _hero.transform.position.x;
        Application.RunFrame ( Play.FRAME_SECONDS );
        float _firstStep = _hero.transform.position.x - _start;
        Play.Wait ( 1.96f );
        _start = _hero.transform.position.x;
        Application.RunFrame ( Play.FRAME_SECONDS );
        // The base speed of 2 seen in the level test plus the modifier of 1 gives 3 units a
        // second. A step 1.96 seconds later matches the first, so the modifier is not added again
        // each frame.
        Assert.Equal ( 3f * Play.FRAME_SECONDS, _firstStep, 4 );
        Assert.Equal ( _firstStep, _hero.transform.position.x - _start, 4 );
        Assert.Equal ( "Ch_Run_Hero", Clip ( _hero ) );

        InventoryEntry _entry = _picked;
        // Listeners outlive loading Game_Over, but none are called once Application.Quit has run.
        Application.LoadLevel ( "Game_Over" );
        Application.RunFrame ( 0f );
        _picked = null;
        Messenger.Broadcast ( "ItemPickup", _entry );
        Assert.Same ( _entry, _picked );
        Application.Quit ( );
        _picked = null;
        Messenger.Broadcast ( "ItemPickup", _entry );
        Assert.Null ( _picked );
    }

    [Fact]
    public void InventoryTotalsModifiersByFlagAndGivesBackTheReplacedWeapon() {
        Start ( "Game_Over" );
        InventoryEntry[ ] _entries = Enumerable.Range ( 0, 2 ).Select ( x => new GameObject ( "Item" ) ).Select ( x => {
            x.AddComponent<Renderer> ( );
            return x.AddComponent<InventoryEntry> ( );
        } ).ToArray ( );
        _entries [ 0 ].powerUp = PowerupModifier.Speed | PowerupModifier.Health;
        _entries [ 0 ].healthMod = 2f;
        _entries [ 0 ].speedMod = 1f;
        _entries [ 1 ].powerUp = PowerupModifier.Speed;
        _entries [ 1 ].speedMod = 3f;
        Application.RunFrame ( 0f );
        Inventory _inventory = new Inventory ( );
        _inventory.AddPowerUp ( _entries [ 0 ] );
        _inventory.AddPowerUp ( _entries [ 1 ] );
        // Speed adds both entries, 1 + 3 = 4. Health is 2, from entry 0 only, since entry 1 lacks
        // the Health flag, and Stamina has no entry, so 0.
        Assert.Equal ( 4f, _inventory.GetTotalModifier ( PowerupModIndex.SpeedIdx ) );
        Assert.Equal ( 2f, _inventory.GetTotalModifier ( PowerupModIndex.HealthIdx ) );
        Assert.Equal ( 0f, _inventory.GetTotalModifier ( PowerupModIndex.StaminaIdx ) );

        _entries [ 0 ].objRenderer.enabled = false;
        _inventory.Weapon = _entries [ 0 ];
        // Replacing entry 0 as the weapon enables its renderer again, which the test turned off
        // just before.
        _inventory.Weapon = _entries [ 1 ];
        Assert.True ( _entries [ 0 ].objRenderer.enabled );
    }

    [Fact]
    public void TheLevelHeroMovesFacesAndPlaysItsClips() {
        GameObject _hero = Start ( "Zombie_Level" );
        Input.SetAxis ( "Vertical", 1f );
        Play.Wait ( 0.5f );
        Assert.Equal ( 1f, _hero.transform.position.x, 4 );
        Assert.Equal ( new Vector3 ( 1f, 0f, 0f ), _hero.transform.forward );
        Assert.Equal ( "Ch_Run_Hero", Clip ( _hero ) );

        Input.SetAxis ( "Horizontal", 1f );
        Vector3 _start = _hero.transform.position;
        Application.RunFrame ( Play.FRAME_SECONDS );
        // With both axes at 1, one frame still covers only 2 × FRAME_SECONDS, so a diagonal is no
        // faster, and sideways input moves toward negative z.
        Assert.Equal ( 2f * Play.FRAME_SECONDS, Vector3.Distance ( _start, _hero.transform.position ), 4 );
        Assert.True ( _hero.transform.position.z < 0f );

        Input.SetAxis ( "Vertical", 0f );
        Input.SetAxis ( "Horizontal", 0f );
        Application.RunFrame ( Play.FRAME_SECONDS );
        Assert.Equal ( "Ch_Idle", Clip ( _hero ) );
        Use ( );
        Assert.Equal ( "Ch_Attack", Clip ( _hero ) );
        // Taking damage switches the clip to Ch_Hit after the attack clip.
        _hero.GetComponent<KillableObject> ( ).Attack ( 1f );
        Assert.Equal ( "Ch_Hit", Clip ( _hero ) );
    }

    [Fact]
    public void ALevelLoadsTheRoomWhenItsClockRunsOutAndKillsItsEnemies() {
        Tough ( Start ( "Zombie_Level" ) );
        // Loading the level sets the clock to 35, overwriting the 30 that Start put there.
        Assert.Equal ( 35f, LevelController._ingameCurrentTime );
        Play.Wait ( 29.9f );
        BasicEnemy[ ] _enemies = Enemies ( );
        Assert.NotEmpty ( _enemies );
        Assert.Equal ( "Zombie_Level", Application.loadedLevelName );
        Play.Wait ( 0.2f );
        Assert.Equal ( "Test_Input", Application.loadedLevelName );
        // At 29.9 seconds the level still runs with enemies; 0.2 seconds later the room is back
        // and the enemies found before are no longer on action.
        Assert.DoesNotContain ( _enemies, x => x.IsEnemyOnAction );
    }

    [Fact]
    public void EnemiesCloseInAndTheirBlowsEndTheGame() {
        GameObject _hero = Start ( "Zombie_Level" );
        // Without Tough, 20 seconds of enemy blows end with Ch_Dead and a load of Game_Over.
        Play.Wait ( 20f );
        Assert.Equal ( "Ch_Dead", Clip ( _hero ) );
        Assert.Equal ( "Game_Over", Application.loadedLevelName );
    }

    [Fact]
    public void SpawningKeepsItsCapAndDistanceAndReusesKilledEnemies() {
        GameObject _hero = Start ( "Zombie_Level" );
        Tough ( _hero );
        Play.Wait ( 6f );
        // Six seconds fill the spawner to its cap of 3.
        Assert.Equal ( 3, Enemies ( ).Length );

        BasicEnemy _killed = Enemies ( ) [ 0 ];
        _killed.GetComponent<KillableObject> ( ).Attack ( 100f );
        Assert.False ( _killed.gameObject.activeSelf );
        // With the hero at x = 8, no replacement appears in 3 seconds; back at the origin one does
        // within 0.1 seconds, and it is the killed enemy brought back.
        _hero.transform.position = new Vector3 ( 8f, 0f, 0f );
        Play.Wait ( 3f );
        Assert.Equal ( 2, Enemies ( ).Length );

        _hero.transform.position = Vector3.zero;
        Play.Wait ( 0.1f );
        Assert.Equal ( 3, Enemies ( ).Length );
        Assert.True ( _killed.IsEnemyOnAction );

        // Calling StartGenerating again lets the count pass the cap of 3.
        _hero.transform.root.GetComponentInChildren<SpawningSystem> ( ).StartGenerating ( );
        Play.Wait ( 2f );
        Assert.True ( Enemies ( ).Length > 3 );
    }

    [Fact]
    public void TheHeroStrikesEnemiesInReachWithTheWeaponPickedUpInTheRoom() {
        PlayerMain _player = Start ( "Test_Input" ).GetComponent<PlayerMain> ( );
        Play.Wait ( 3.02f );
        Input.SetAxis ( "Vertical", 1f );
        Play.Wait ( 0.9f );
        Use ( );
        Assert.Equal ( WeaponName.Axe, PlayerMain._inventory.Weapon.weaponName );
        Assert.True ( _player.weaponAxe.activeSelf );
        Assert.False ( _player.weaponLess.activeSelf );
        // Broadcasting the same weapon again leaves the axe shown.
        Messenger.Broadcast ( "ItemPickup", PlayerMain._inventory.Weapon );
        Assert.True ( _player.weaponAxe.activeSelf );

        Input.SetAxis ( "Vertical", 0f );
        // 3.02 + 0.9 + 9.5 seconds is past the 13.12 seconds at which the first test finds
        // Zombie_Level loaded, so the hero is looked up again before being made tough.
        Play.Wait ( 9.5f );
        Tough ( GameObject.FindGameObjectWithTag ( Definitions.MAIN_CHARACTER_TAG ) );
        BasicEnemy[ ] _enemies = Enemies ( );
        _enemies [ 0 ].transform.position = new Vector3 ( 0.5f, 0f, 0f );
        _enemies [ 1 ].transform.position = new Vector3 ( 20f, 0f, 0f );
        Use ( );
        // Only the enemy at 0.5 is hit, dropping from 20 to 10; the one at x = 20 stays at 20.
        Assert.Equal ( 10f, Health ( _enemies [ 0 ] ) );
        Assert.Equal ( 20f, Health ( _enemies [ 1 ] ) );
        _enemies [ 1 ].transform.position = new Vector3 ( 2.5f, 0f, 0f );
        Use ( );
        Assert.False ( _enemies [ 0 ].IsEnemyOnAction );
        // At 2.5, beyond the BaseRange of 2 checked in the room test, the enemy takes 3 damage
        // while the axe is held. The closer one is struck again and is no longer on action.
        Assert.Equal ( 17f, Health ( _enemies [ 1 ] ) );

        PlayerMain._inventory.Weapon = null;
        Use ( );
        // With Weapon set to null, the same enemy at 2.5 is not hit and stays at 17.
        Assert.Equal ( 17f, Health ( _enemies [ 1 ] ) );
    }
}

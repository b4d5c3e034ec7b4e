/*
 * Holds the shared delegate shapes, the enums for weapons, item kinds and powerup modifiers, and
 * the game's tag strings and spawn distance limit.
 */
using System;
using UnityEngine;


/// <summary>
/// delegations.
/// </summary>
public delegate void Callback();

public delegate void Callback<T>(T arg1);

public delegate void Callback<T, U>(T arg1, U arg2);

public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public enum WeaponName
{
	Axe,
	Cross,
	Knife
}


public enum ItemType
{
	Weapon,
	Powerup
}

public enum PowerupModIndex
{
	HealthIdx = 0,
	StaminaIdx,
	SpeedIdx,
	/// <summary>
	/// NumModifiers is 3, the number of indices before it.
	/// </summary>
	NumModifiers
}


/// <summary>
/// Each value is a distinct power of two, so modifiers combine bitwise; Health | Stamina is 5.
/// </summary>
[System.Flags]
public enum PowerupModifier
{
	Health = 1,
	Speed = 2,
	Stamina = 4,

}

/// <summary>
/// Tags and shared values of the game.
/// </summary>
public static class Definitions
{
	public const string MAIN_CHARACTER_TAG = "Player";
	public const string POOLING_CONTROLLER_TAG = "PoolingController";
	public const string ENEMY_ZOMBIE_TAG = "Zombie";
	public const string ENEMY_DRACULA_TAG = "Dracula";
	public const string ENEMY_JSON_TAG = "Json";
	/// <summary>
	/// The player must be strictly farther than 5 units from a spawn point for it to spawn.
	/// </summary>
	public const float MIN_DISTANCE_FOR_PLAYER_TO_CREATE_ENEMY = 5.0f;
}

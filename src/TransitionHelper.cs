using UnityEngine;

/// <summary>
/// Held by LevelController.transitioHelper; nothing calls a member of it yet.
/// </summary>
public class TransitionHelper : MonoBehaviour {
}

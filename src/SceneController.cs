using UnityEngine;

/// <summary>
/// Loads the scene of each level; every level, and the room, is a scene of its own.
/// </summary>
public class SceneController : MonoBehaviour {
    /// <summary>
    /// The first three follow LevelController.LevelType, since RoomController casts its story index.
    /// </summary>
    public enum LEVEL_TYPE {
        ZOMBIE_LEVEL,
        VAMPIRE_LEVEL,
        JSON_LEVEL,
        ROOM_LEVEL
    }

    /// <summary>
    /// Scene names indexed by LEVEL_TYPE.
    /// </summary>
    [SerializeField]
    private string[ ] _sceneNames;

    public void GoToLevel(LEVEL_TYPE pLevel) {
        Application.LoadLevel ( _sceneNames [ (int)pLevel ] );
    }
}

/*
 * Runs the room scene between levels. On activation it shows the current story on the TV screen
 * through the TV camera with player control off. After three seconds it switches back to the main
 * camera, and ten seconds later it sends the player to the level that matches the story index. The
 * static index then advances, so each room visit plays the next story.
 */
using UnityEngine;

public class RoomController : LevelController {

    public static int _storyIndex = 0;

    public Camera tvCamera;
    public Light tvLight;
    public PlayerMain playerControl;
    public Material[] tv_stories;
    public Renderer tvScreen;

    public void ActivateRoom() {
        PutCameraOnTV ( );
    }

    private void PutCameraOnTV() {
        // tv_stories needs at least three entries, since the story index runs 0 to 2.
        if ( _storyIndex >= 3 ){
            _storyIndex = 0;
        }
        tvScreen.material = tv_stories[_storyIndex];
        tvCamera.enabled = true;
        mainCamera.enabled = false;
        Vector3 position = tvCamera.transform.position;
        // Places the player just beside the TV camera on x, keeping the player's own height.
        position.x = position.x - 0.2f;
        position.y = playerControl.transform.position.y;
        playerControl.transform.position = position;
        playerControl.enabled = false;
        // Invoke looks the method up by name, so renaming PutCameraOutside or RelinquishControl
        // breaks the sequence.
        Invoke ( "PutCameraOutside" , 3.0f );
    }

    private void PutCameraOutside() {
        tvCamera.enabled = false;
        mainCamera.enabled = true;
        playerControl.enabled = true;
        Invoke ( "RelinquishControl" , 10.0f );
    }

    private void RelinquishControl() {
        if ( _storyIndex == 3 ) {
            _storyIndex = 0;
        }
        // Casts the story index to LEVEL_TYPE, so the first three enum values set the level order.
        _navigationCOntroller.GoToLevel ( (SceneController.LEVEL_TYPE) _storyIndex );
        _storyIndex++;
    }

    public override void ActivateLevel() {
        for ( int _idx = 0 ; _idx < transform.root.childCount ; _idx++ ) {
            transform.root.GetChild ( _idx ).gameObject.SetActive ( true );
        }
        PutCameraOnTV ( );
    }

    public override void DeactivateLevel() {
        for ( int _idx = 0 ; _idx < transform.root.childCount ; _idx++ ) {
            transform.root.GetChild ( _idx ).gameObject.SetActive ( false );
        }
    }
}

/*
 * Persists across scene loads and clears Messenger registrations when disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
    void Awake ( ) {
        DontDestroyOnLoad ( gameObject );
    }

    public void OnDisable ( ) {
        Messenger.Cleanup ( );
    }
}

using UnityEngine;

/// <summary>
/// Counts the given seconds down and calls back once when they run out.
/// </summary>
public class ClockController : MonoBehaviour {
    private float _remainingTime;
    private Callback _onTimeOver;

    /// <summary>
    /// Starts a new count, replacing any running one.
    /// </summary>
    public void Initialize(float pSeconds, Callback pOnTimeOver) {
        _remainingTime = pSeconds;
        _onTimeOver = pOnTimeOver;
    }

    void Update ( ) {
        if ( _onTimeOver == null ) {
            return;
        }
        _remainingTime -= Time.deltaTime;
        if ( _remainingTime <= 0.0f ) {
            Callback _callback = _onTimeOver;
            _onTimeOver = null;
            _callback ( );
        }
    }
}

using UnityEngine;

/// <summary>
/// Plays the character's named clips on its legacy Animation, each replacing whatever was playing.
/// </summary>
public class AnimationController : MonoBehaviour {
    [SerializeField]
    private Animation _animation;
    [SerializeField]
    private string _runClip;
    [SerializeField]
    private string _idleClip;
    [SerializeField]
    private string _attackClip;
    [SerializeField]
    private string _onHitClip;
    [SerializeField]
    private string _deadClip;

    public void Run() {
        Play ( _runClip );
    }

    public void Idle() {
        Play ( _idleClip );
    }

    public void Attack() {
        Play ( _attackClip );
    }

    public void OnHit() {
        Play ( _onHitClip );
    }

    public void Dead() {
        Play ( _deadClip );
    }

    private void Play(string pClip) {
        // Looked up when first needed, so a blow right after activation plays.
        if ( !_animation ) {
            _animation = GetComponentInChildren<Animation> ( );
        }
        _animation.Play ( pClip, PlayMode.StopAll );
    }
}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays an animation of its object's Animation: animName on its own, looping in LoopMode, or one
/// animation once and then another, telling an action when the first ends.
/// </summary>
public class PlayAnim : MonoBehaviour
{
    public bool LoopMode;
    public string animName;

    private string _next;
    private UnityAction _onEnd;

    private Animation anim
    {
        get { return GetComponent<Animation>(); }
    }

    public void Play()
    {
        _next = null;
        _onEnd = null;
        PlayClip(animName, LoopMode);
    }

    public void Play(string animation, string next)
    {
        Play(animation, next, null);
    }

    public void Play(string animation, string next, UnityAction onEnd)
    {
        _next = next;
        _onEnd = onEnd;
        if (!PlayClip(animation, false))
        {
            PlayNext();
        }
    }

    private bool PlayClip(string clip, bool loop)
    {
        if (anim == null || anim[clip] == null)
        {
            return false;
        }
        anim[clip].wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
        anim.Play(clip);
        return true;
    }

    void Update()
    {
        if (_next == null || anim == null || anim.isPlaying)
        {
            return;
        }
        PlayNext();
    }

    private void PlayNext()
    {
        string next = _next;
        UnityAction onEnd = _onEnd;
        _next = null;
        _onEnd = null;
        PlayClip(next, true);
        if (onEnd != null)
        {
            onEnd();
        }
    }
}

/*
 * Plays a logo intro, then loads the main scene. Awake hides all renderers and disables the
 * collider. AsyncStartAnim waits 1 s, shows them again, fires the Start trigger, plays the sound
 * and enables the collider. _thisAnimator doubles as a state flag: while it is null, Update does
 * nothing. Once the Animator reaches the End state, Update starts AsyncLoadLevel, which nulls the
 * field so the load begins only once, then waits 1 s. A mouse press fires the Stop trigger and
 * stops the sound.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Animator))]
public class WowLogoController : MonoBehaviour
{
    const string animStateEnd = "End";
    const string animStop = "Stop";
    const string animStart = "Start";

    Animator _thisAnimator = null;
    AudioSource _thisSound = null;
    Collider _thisCollider = null;
    Renderer[] _renderers = null;
    TextMesh _errorMessage = null;

    IEnumerator AsyncStartAnim()
    {
        if (_thisAnimator != null)
        {
            yield break;
        }
        yield return new WaitForSeconds(1);

        _thisAnimator = GetComponent<Animator>();
        _thisSound = GetComponent<AudioSource>();

        // GetComponentsInChildren also returns this object's own renderers, so they reappear here
        // too.
        if (_renderers != null)
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].enabled = true;
            }
        }
        if (_thisAnimator != null)
        {
            _thisAnimator.SetTrigger(animStart);
        }
        if (_thisSound != null)
        {
            _thisSound.Play();
        }
        if (_thisCollider != null)
        {
            _thisCollider.enabled = true;
        }
       
        yield break;
    }

    IEnumerator AsyncLoadLevel()
    {
        if (_thisAnimator == null)
        {
            yield break;
        }
        // Cleared before the first yield, so Update stops launching this coroutine on later
        // frames.
        _thisAnimator = null;

        AppState appState = GlobalSingletonBehaviour<AppState>.instance;

        yield return new WaitForSeconds(1);

        appState.LoadScene(AppSettings.instance.scene.mainIndex);
    }

    void Awake()
    {
        _thisAnimator = null;
        _errorMessage = null;

        _thisCollider = GetComponent<Collider>();
        if (_thisCollider != null)
        {
            _thisCollider.enabled = false;
        }

        _renderers = GetComponentsInChildren<Renderer>();
        if (_renderers != null)
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].enabled = false;
            }
        }

        GameObject tempObj = GameObject.Find("errorMessage");
        {
            if (tempObj != null)
            {
                _errorMessage = tempObj.GetComponent<TextMesh>();
            }
        }

        StartCoroutine(AsyncStartAnim());
    }

    void OnMouseDown()
    {
        // The collider stays disabled until the intro starts, so presses only arrive once the
        // animator is set.
        if (_thisAnimator != null)
        {
            _thisAnimator.SetTrigger(animStop);
        }
        if (_thisSound != null)
        {
            _thisSound.Stop();
        }
    }

    void Update()
    {
        if (_thisAnimator == null)
        {
            return;
        }
        if ( _thisAnimator.GetCurrentAnimatorStateInfo(0).IsName(animStateEnd))
        {
            StartCoroutine(AsyncLoadLevel());
        }
    }
}

/*
 * Animates the object from where it is to ScrnPosition and ScrnScale over 0.7 seconds when go is
 * called, then removes only this component.
 */
using UnityEngine;
using System.Collections;

public class BOX_Position_Scale_Saver : MonoBehaviour
{
    private Vector3 pos;
    private Vector3 scale;
    public Vector3 ScrnPosition = (Vector3.forward * 100);
    public Vector3 ScrnScale = (new Vector3(1, 1, 0.1f));

    public void go()
    {
        pos = transform.position;
        scale = transform.localScale;
        StartCoroutine(MoveToScreen());
    }

    private IEnumerator MoveToScreen()
    {
        float duration = 0.7f;
        // Steps by frame time; the loop stops short of the duration, so the last lines snap
        // exactly to the targets.
        for (float t = Time.deltaTime; t < duration; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(pos, ScrnPosition, t / duration);
            transform.localScale = Vector3.Lerp(scale, ScrnScale, t / duration);
            yield return new WaitForEndOfFrame();
        }
        transform.position = ScrnPosition;
        transform.localScale = ScrnScale;
        Destroy(this);
    }
}

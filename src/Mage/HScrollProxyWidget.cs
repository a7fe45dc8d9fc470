using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A horizontal scroller of items of equal width: its object moves along x, by whole items.
/// </summary>
public class HScrollProxyWidget : MonoBehaviour
{
    [Serializable]
    public class Settings
    {
        public float itemWidth = 600f;
    }

    public Settings settings = new Settings();
    private Coroutine _moving;

    /// <summary>
    /// Scrolls by count items over the time; a positive count brings in the items before.
    /// </summary>
    public void MoveItems(int count, float time)
    {
        if (_moving != null) {
            StopCoroutine(_moving);
        }
        _moving = StartCoroutine(Move(Mathf.Round(transform.localPosition.x / settings.itemWidth) * settings.itemWidth + count * settings.itemWidth, time));
    }

    private IEnumerator Move(float toX, float time)
    {
        float fromX = transform.localPosition.x, start = Time.time;
        Vector3 pos = transform.localPosition;
        while (pos.x != toX) {
            yield return null;
            pos.x = time > 0f ? Mathf.Lerp(fromX, toX, (Time.time - start) / time) : toX;
            transform.localPosition = pos;
        }
        _moving = null;
    }
}

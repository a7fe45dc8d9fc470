using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A horizontal scroller of items of equal width: its object follows the finger along x and
/// settles on a whole item, or moves by whole items.
/// </summary>
public class HScrollProxyWidget : MonoBehaviour {
    [Serializable]
    public class Settings {
        public float itemWidth = 600f;
    }

    public Settings settings = new Settings();
    private Coroutine _moving;
    private bool _dragging;
    private bool _dragged;
    private float _pointerX;

    /// <summary>
    /// A press starts a drag unless scrolling is locked; a finger that moves takes the object along,
    /// and on release it settles on a whole item, unless a move started since (a tap's) carries on.
    /// A tap leaves it alone.
    /// </summary>
    void Update() {
        if (InputMT.GetMouseButtonDown(0) && !AppState.instance.breakScroll) {
            _dragging = true;
            _dragged = false;
            _pointerX = PointerX();
        } else if (_dragging && InputMT.GetMouseButton(0)) {
            float x = PointerX();
            if (x != _pointerX) {
                if (_moving != null) {
                    StopCoroutine(_moving);
                    _moving = null;
                }
                _dragged = true;
                Vector3 pos = transform.localPosition;
                pos.x += x - _pointerX;
                transform.localPosition = pos;
                _pointerX = x;
            }
        } else if (_dragging) {
            _dragging = false;
            if (_dragged && _moving == null) {
                MoveItems(0, 0.25f);
            }
        }
    }

    private static float PointerX() {
        return Camera.main.ScreenToWorldPoint(InputMT.mousePosition).x;
    }

    /// <summary>
    /// Scrolls by count items over the time; a positive count brings in the items before.
    /// </summary>
    public void MoveItems(int count, float time) {
        if (_moving != null) {
            StopCoroutine(_moving);
        }
        _moving = StartCoroutine(Move(Mathf.Round(transform.localPosition.x / settings.itemWidth) * settings.itemWidth + count * settings.itemWidth, time));
    }

    private IEnumerator Move(float toX, float time) {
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

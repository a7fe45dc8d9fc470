/*
 * Takes a snapshot of every child renderer's bounds once in Awake. Each frame, in edit mode too,
 * it draws each box's min-to-max diagonal as a debug line.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Debug_Bounds : MonoBehaviour {

	private Renderer[] _renderers;
	private Bounds[] _bounds;

	void Awake(){
		_renderers = GetComponentsInChildren<Renderer> ();
		_bounds = new Bounds[_renderers.Length];

		for (int i = 0; i < _renderers.Length; i++) {
			_bounds [i] = _renderers [i].bounds;
		}
	}

	// Update is called once per frame
	void Update () {
		foreach (var b in _bounds) {
			Debug.DrawLine (b.min, b.max);
		}
	}
}

using UnityEngine;

[ExecuteInEditMode]
public class Debug_Bounds : MonoBehaviour {

	private Renderer[] R;
	private Bounds[] B;

	void Awake(){
		R = GetComponentsInChildren<Renderer> ();
		// Bounds are captured once in Awake, so the drawn lines do not follow later movement.
		B = new Bounds[R.Length];

		for (int i = 0; i < R.Length; i++) {
			B [i] = R [i].bounds;
		}
	}

	// Update is called once per frame
	void Update () {
		foreach (var b in B) {
			Debug.DrawLine (b.min, b.max);
		}
	}
}

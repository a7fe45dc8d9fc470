/*
 * Pulses every material of the renderer between a bright and a dark green. The pulse is slow (2 s
 * period) for the first 5 s and then twice as fast. On destruction, all materials are painted back
 * with the first material's original colour.
 */
using UnityEngine;

public class Shadow_Blink : MonoBehaviour
{
	private Material[] _mat;
	private float _time;
	private Color _basecolor;

	private readonly Color _green = new Color(67.0f / 255.0f, 216.0f / 255.0f, 67.0f / 255.0f, 1);
	private readonly Color _darkGreen = new Color(0, 0.3f, 0, 1);

	void Start()
	{
		_mat = GetComponent<Renderer>().materials;
        _basecolor = _mat[0].color;
        SetNeededColor(_green);     
	}

	void Update()
	{
        _time += Time.deltaTime;
        Color slowBlink = Color.Lerp(_green, _darkGreen, Mathf.Abs(Mathf.Sin(_time * Mathf.PI * 0.5f)));
        Color fastBlink = Color.Lerp(_green, _darkGreen, Mathf.Abs(Mathf.Sin(_time * Mathf.PI)));
        SetNeededColor(_time >= 5 ? fastBlink : slowBlink);
    }

    /// <summary>
    /// Runs when FollowMouseOnMouseUp destroys this component, putting the shadow back to its
    /// original colour.
    /// </summary>
    private void OnDestroy()
    {
        SetNeededColor(_basecolor);
    }

    private void SetNeededColor(Color neededColor)
    {
        foreach (Material m in _mat)
        {
            m.color = neededColor;
        }
    }
}

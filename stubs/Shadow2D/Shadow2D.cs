// Stand-in for the 2D shadow caster (Shadow2DCaster, Shadow2DPlane): a caster keeps its plane and
// its distance to it; no shadow is drawn.
using UnityEngine;

public class Shadow2DPlane : MonoBehaviour { }

public class Shadow2DCaster : MonoBehaviour
{
	public Shadow2DPlane ShadowPlane;
	public float DistanceToPlane;
}

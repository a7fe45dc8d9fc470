using UnityEngine;

/// <summary>
/// Scrolls the main texture offset of this object's material once StartMove has set the speeds. The
/// offset is wrapped back toward the range -1 to 1 on each axis. StartMove also records the speeds
/// as origins and sets parallax.isLeftFly when the x speed is nonzero.
/// </summary>
public class MoverUVCoords : MonoBehaviour
{
	public float xspd;

	public float yspd;

	public bool ForSecond;

	public SwinCatchParallax parallax;

	private Renderer _rend;

	private bool IsMoved;

	private float xspdOrigin;

	private float yspdOrigin;

	public void StartMove(float x, float y)
	{
		this.IsMoved = true;
		this.xspd = x;
		this.yspd = y;
		this.xspdOrigin = this.xspd;
		this.yspdOrigin = this.yspd;
        if (x != 0)
            this.parallax.isLeftFly = true;
        else
            this.parallax.isLeftFly = false;
        this._rend = this.GetComponent<Renderer>();
	}

	private void Update()
	{
		if (this.IsMoved)
		{
			float timeScale = 1f;
			// Each speed unit scrolls 0.002 per step. With ForSecond on, the step is scaled by
			// Time.deltaTime, otherwise it applies per frame. So xspd 300 with ForSecond on shifts
			// the offset by 0.6 per second.
			float xStep = this.xspd * -0.002f;
			float yStep = this.yspd * -0.002f;
			if (this.ForSecond)
			{
				timeScale = Time.deltaTime;
			}
			this.GetComponent<Renderer>().material.mainTextureOffset -= new Vector2(xStep, yStep) * timeScale;
			Vector2 mainTextureOffset = this.GetComponent<Renderer>().material.mainTextureOffset;
			// Subtracting or adding 1 when the value passes ±1 keeps it bounded. With a repeating
			// texture, a whole-unit shift looks the same.
			if (mainTextureOffset.x > 1f)
			{
				mainTextureOffset.x = mainTextureOffset.x - 1f;
			}
			if (mainTextureOffset.x < -1f)
			{
				mainTextureOffset.x = mainTextureOffset.x + 1f;
			}
			if (mainTextureOffset.y > 1f)
			{
				mainTextureOffset.y = mainTextureOffset.y - 1f;
			}
			if (mainTextureOffset.y < -1f)
			{
				mainTextureOffset.y = mainTextureOffset.y + 1f;
			}
			this.GetComponent<Renderer>().material.mainTextureOffset = mainTextureOffset;
		}
	}

	public void ChangeSpeed()
	{
    }

	public void ResetSpeed()
	{
    }

	private void AddXSpeed()
	{
		this.xspd += 50f;
		this.xspdOrigin += 50f;
	}

	private void AddYSpeed()
	{
		this.yspd += 50f;
		this.yspdOrigin += 50f;
	}

	private void MinusXSpeed()
	{
		this.xspd -= 50f;
		this.xspdOrigin -= 50f;
	}

	private void MinusYSpeed()
	{
		this.yspd -= 50f;
		this.yspdOrigin -= 50f;
	}

	/// <summary>
	/// ResetX and ResetY restore a pure scroll of 300 along one axis and zero the other, both for
	/// the speed and for its origin.
	/// </summary>
	private void ResetX()
	{
		this.xspd = (this.xspdOrigin = 300f);
		this.yspd = (this.yspdOrigin = 0f);
	}

	private void ResetY()
	{
		this.xspd = (this.xspdOrigin = 0f);
		this.yspd = (this.yspdOrigin = 300f);
	}
}

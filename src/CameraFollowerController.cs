/*
 * Moves this object, in Update, toward target only when target leaves a box around it on the
 * enabled axes. UpdateXPosition and UpdateYPosition put into differenceVector how far the target
 * has gone past a box edge. Move then steps toward that offset at speed units per second.
 */
using UnityEngine;

public class CameraFollowerController : MonoBehaviour {

	public int speed = 600;

	public int yTopPosition = 500;
	public int yBottomPosition = -350;

	public int xLeftPosition = -650;
	public int xRightPosition = 650;



	public Transform target;

	public bool xMove;
	public bool yMove = true;

	Vector3 differenceVector;

	void OnEnable()
	{
		// Clears any offset left over from before the object was disabled.
		differenceVector = Vector3.zero;
	}
	void Update() 
	{
		if (target != null)
		{
			Move ();
		}
	}

	private void Move()
	{
		if (xMove)
		{
			UpdateXPosition ();
		}
		if (yMove)
		{	
			UpdateYPosition ();
		}

		transform.position = Vector3.MoveTowards( transform.position, transform.position + differenceVector, Time.deltaTime * speed);
	}

	private void UpdateXPosition()
	{
		differenceVector.x = 0;

		if (target.position.x - transform.position.x > xRightPosition)
		{
			// Example: with xRightPosition 650, the camera at x 0 and the target at x 800, the
			// offset is 150. The camera then moves until the target sits 650 to its right.
			differenceVector.x = target.position.x - xRightPosition - transform.position.x;
		}
		else if (target.position.x - transform.position.x < xLeftPosition)
		{
			differenceVector.x = target.position.x - xLeftPosition - transform.position.x;
		}
		else if (target.position.x - transform.position.x < xRightPosition - 50 && target.position.x - transform.position.x > xLeftPosition + 50 && transform.position.x != 0)
		{
			transform.position = Vector3.MoveTowards( transform.position, new Vector3(0, transform.position.y, transform.position.z), Time.deltaTime * speed /2);
		}
	}
	private void UpdateYPosition()
	{
		differenceVector.y = 0;

		if (target.position.y - transform.position.y > yTopPosition)
		{
			differenceVector.y = target.position.y - yTopPosition - transform.position.y;
		}
		else if (target.position.y - transform.position.y < yBottomPosition)
		{
			// Same as the x case, with yBottomPosition as the lower edge. With -350, a target 400
			// below the camera pulls it down by 50.
			differenceVector.y = target.position.y - yBottomPosition - transform.position.y;
		}
		else if (target.position.y - transform.position.y < yTopPosition - 50 && target.position.y - transform.position.y > yBottomPosition + 50 && transform.position.y != 0)
		{
			transform.position = Vector3.MoveTowards( transform.position, new Vector3(transform.position.x, 0, transform.position.z), Time.deltaTime * speed /2);
		}
	}
}

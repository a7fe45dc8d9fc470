/*
 * Picks a random off-screen start point for the owner. X is one edge of the main camera's view
 * pushed 300 units further out, with either side about equally likely. Y is random within the view
 * height, shrunk at each end by 1.5 times the owner's vertical extent. The point, with z from
 * zPos, goes into storeVector3.
 */
using Assets.Scripts.Lornetra;
using UnityEngine;

[HutongGames.PlayMaker.ActionCategory("Lornetra_Transform")]
public class GetRandomDirection : HutongGames.PlayMaker.FsmStateAction {
	
	public HutongGames.PlayMaker.FsmOwnerDefault owner;
	public HutongGames.PlayMaker.FsmVector3 storeVector3;

	public HutongGames.PlayMaker.FsmFloat zPos;

	public override void OnEnter ()
	{
		GameObject tempObject = Fsm.GetOwnerDefaultTarget(owner);
		Bounds targetBounds = GetBoundsSize.Instance.GetBounds(tempObject.transform);
		float screenHeightHalf = Camera.main.orthographicSize;
		float screenWidthHalf = Camera.main.aspect*screenHeightHalf + 300;

		float yPos = UnityEngine.Random.Range(screenHeightHalf - targetBounds.extents.y * 1.5f, -screenHeightHalf + targetBounds.extents.y * 1.5f);

		float xPos = UnityEngine.Random.value > 0.5f? -screenWidthHalf : screenWidthHalf;
		storeVector3.Value = new Vector3(xPos, yPos, zPos.Value);

		Finish();
	}
}

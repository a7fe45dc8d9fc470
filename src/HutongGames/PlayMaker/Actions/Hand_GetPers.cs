/*
 * Builds an inert copy of part of the scene under the hand object and records the positions the
 * hand should move from and to. Mode 0 copies parentPicaboo whole and targets its silhouette
 * shadow. Mode 1 copies one random child and targets the matching silhouette part. Any other value
 * copies parentPicaboo using its parent's scale and targets the shadow held in the original's FSM.
 * OnEnter sends finishEvent when a copy was made and restartEvent otherwise, which happens only in
 * mode 1 when there are no children.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Hand")]
    public class Hand_GetPers : FsmStateAction
    {
        public FsmOwnerDefault hand;
        public FsmGameObject parentPicaboo;
        public FsmGameObject parentSiluette;
        public FsmVector3 storePosFrom;
        public FsmVector3 storePosTo;
        public FsmGameObject storeShadow;
        public FsmGameObject originalObject;
        public FsmInt typeLetterDetalPers012 = 0;
        public FsmString neededName;
        public FsmEvent finishEvent;
        public FsmEvent restartEvent;

        private GameObject handGO;

        public override void OnEnter()
        {
            // neededName is the parent's name, or the object's own name when it has no parent.
            neededName.Value = parentPicaboo.Value.transform.parent == null ? parentPicaboo.Value.name : parentPicaboo.Value.transform.parent.name;
            handGO = Fsm.GetOwnerDefaultTarget(hand);

            if (GetObj())
            {
                Fsm.Event(finishEvent);
                Finish();
            }
            else
            {
                Fsm.Event(restartEvent);
                Finish();
            }
        }

        public bool GetObj()
        {
            if (typeLetterDetalPers012.Value == 0)
            {
                originalObject.Value = parentPicaboo.Value;
                GameObject copy = GameObject.Instantiate(parentPicaboo.Value);
                // The scale is set before parenting. Instantiate with no parent places the copy at
                // the root, and assigning transform.parent keeps world scale, so the copy ends at
                // the original's world size.
                copy.transform.localScale = parentPicaboo.Value.transform.lossyScale;
                copy.transform.parent = handGO.transform;

                
                ActionsWithGo(copy);

                storePosFrom.Value = parentPicaboo.Value.transform.position;


                // The shadow name uses the parent's name from its eighth character, as the drag
                // action does, so mode 0 needs parentPicaboo to have a parent.
                storePosTo.Value = parentSiluette.Value.FindChild("Shadow_" + parentPicaboo.Value.transform.parent.name.Substring(7)).transform.position;

                return true;
            }
            else if (typeLetterDetalPers012.Value == 1)
            {
                if (parentPicaboo.Value.transform.childCount > 0)
                {
                    // Random.Range with ints excludes the max, so any index from 0 to childCount-1
                    // can be picked.
                    GameObject randomDetail = parentPicaboo.Value.transform.GetChild(Random.Range(0, parentPicaboo.Value.transform.childCount)).gameObject;
                    GameObject copy = GameObject.Instantiate(randomDetail);

                    copy.transform.localScale = randomDetail.transform.lossyScale;
                    copy.transform.parent = handGO.transform;
                    copy.transform.rotation = randomDetail.transform.rotation;

                    ActionsWithGo(copy);

                    Bounds oldBounds = randomDetail.GetComponent<Renderer>().bounds;
                    // Offset from the detail's pivot to its visual centre. A pivot at (0,0,0) with
                    // a bounds centre of (1,2,0) gives a delta of (1,2,0). The path then starts at
                    // (1,2,0), and the copy shifts by (-1,-2,0) so its centre sits on the hand's
                    // point.
                    Vector3 delta = oldBounds.center - randomDetail.transform.position;

                    storePosFrom.Value = randomDetail.transform.position + delta;
                    copy.transform.position -= delta;

                    // The silhouette part carries the detail's own name. Its centre comes from a
                    // MeshRenderer or, failing that, a SkinnedMeshRenderer.
                    GameObject shadow = parentSiluette.Value.FindChild(randomDetail.name);
                    MeshRenderer mesh = shadow.GetComponent<MeshRenderer>();
                    Vector3 shadowCenter;
                    if (mesh)
                        shadowCenter = mesh.bounds.center;
                    else
                        shadowCenter = shadow.GetComponent<SkinnedMeshRenderer>().bounds.center;
                    storePosTo.Value = shadowCenter;

                    // The stored shadow is the sibling with "_Copy" appended, not the part used
                    // for the target position.
                    storeShadow.Value = parentSiluette.Value.FindChild(randomDetail.name + "_Copy");
                    return true;
                }
                else
                    return false;
            }
            else
            {
                GameObject copy = GameObject.Instantiate(parentPicaboo.Value);
                copy.transform.parent = handGO.transform;
				Vector3 parentScale = parentPicaboo.Value.transform.parent.localScale;
				Vector3 handScale = handGO.transform.localScale;
				// The copy is parented first, so localScale is in the hand's space, and dividing x
				// and y by the hand's local scale cancels it. A parent scale of (2,2,1) under a
				// hand of (0.5,0.5,1) gives (4,4,1) before z is flattened.
				copy.transform.localScale = new Vector3(parentScale.x/handScale.x, parentScale.y/handScale.y, parentScale.z);
                copy.transform.rotation = parentPicaboo.Value.transform.rotation;
                // A negative x scale mirrors the copy, so its z rotation is negated to keep the
                // same visible tilt.
                if (copy.transform.localScale.x < 0)
                {
                    Vector3 rotate = copy.transform.rotation.eulerAngles;
                    rotate.z = -rotate.z;
                    copy.transform.rotation = Quaternion.Euler(rotate);
                }
                Vector3 scale = copy.transform.localScale;
                // The depth scale is flattened to 0.03 whatever the parent's z.
                scale.z = 0.03f;
                copy.transform.localScale = scale;                 

                ActionsWithGo(copy);

                storePosFrom.Value = parentPicaboo.Value.transform.position;
                // The target is the first child of the object held in the original's "storeShadow"
                // FSM variable.
                storeShadow.Value = parentPicaboo.Value.GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("storeShadow").Value.transform.GetChild(0).gameObject;
                storePosTo.Value = storeShadow.Value.transform.position;

                return true;
            }
        }
		private void ActionsWithGo (GameObject go)
		{
			// Each copy sits 100 units along the hand's local z with its FSM and BoxCollider
			// disabled, so it runs no logic and is not hit by raycasts. Both components must be
			// present.
			go.transform.localPosition = Vector3.forward * 100f;
			go.GetComponent<PlayMakerFSM> ().enabled = false;
			go.GetComponent<BoxCollider> ().enabled = false;
		}
    }
}

/*
 * Stores a random position on an edge of the main camera's view, together with a direction suffix
 * for an animation. Each pass measures the owner's first child's BoxCollider, scaled by the
 * owner's y scale, and builds x and y ranges inset so the collider stays inside the view. One
 * random draw picks the bottom, the top or a side edge, and the range may be trimmed by XSizePers,
 * YSizePers or sizeHomeButton. If trimming empties the range, the pass restarts with a new draw;
 * otherwise the position and suffix are stored and the loop ends.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Vector3")]
    public class StartPosForPryatkiForPers : FsmStateAction
    {
	    public FsmOwnerDefault parent;
		public FsmFloat camSizeX;
        public FsmFloat camSizeY;
        public FsmFloat zPos;
        
        public FsmFloat XSizePers;
        public FsmFloat YSizePers;        

        public FsmFloat sizeHomeButton;
        
        public FsmVector3 StoreVector;
        
        public FsmString TypeOfPersAnim;
        public FsmString storeAnimSuff;

        public override void OnEnter()
        {

	        bool isNotCollision = false;
	        
	        while(!isNotCollision)
	        {
			    GameObject parentGameObject = Fsm.GetOwnerDefaultTarget(parent);
		        Transform tParent = parentGameObject.transform.GetChild(0);
		        BoxCollider parentBoxColl = tParent.GetComponent<BoxCollider>();
		        Vector2 size = new Vector2(Mathf.Abs(parentBoxColl.size.x), Mathf.Abs(parentBoxColl.size.y));
				Vector2 center = new Vector2(parentBoxColl.center.x, parentBoxColl.center.y);
		        float scale = parentGameObject.transform.localScale.y;
				size *= scale;
				center *= scale;
		        
		        float zSection = 1;	
		        Vector3 camPos = Camera.main.transform.position;
				
				float rand = UnityEngine.Random.value;
				// Half the collider's diagonal, which is at least each half-extent, is the inset
				// on every edge. Example: camSizeX 10, camera x 0, center x 0 and diagonal 2 give
				// dC1 -4 and dC2 4.
				float dC1 = -camSizeX.Value * 0.5f*zSection - center.x + size.magnitude/2 + camPos.x;
				float dC2 =  camSizeX.Value * 0.5f*zSection - center.x - size.magnitude/2 + camPos.x;
				float dC3 = -camSizeY.Value * 0.5f*zSection - center.y + size.magnitude/2 + camPos.y;
				float dC4 =  camSizeY.Value * 0.5f*zSection - center.y - size.magnitude/2 + camPos.y;

				float dH = 0;
				float dG = 0;
				
				bool IfSectionScaleRight = parentGameObject.transform.localScale.x>0;
				string TypeDirectionAnimationBack = TypeOfPersAnim.Value;
				// A negative x scale mirrors the character, so R and L swap here, and the final x
				// is reflected about the camera's x.
				if(!IfSectionScaleRight)
				{
					if(TypeOfPersAnim.Value == "R") TypeDirectionAnimationBack = "L";	
					if(TypeOfPersAnim.Value == "L") TypeDirectionAnimationBack = "R";	
				}
				
				
				if (rand < 0.25f)
					{
						dG = -camSizeY.Value / 2 + camPos.y;
						if(IfSectionScaleRight)
						{
							dC1 += XSizePers.Value;
							// continue skips the store and repeats the loop with a fresh random
							// draw, so an empty range is never used.
							if(dC2<dC1) continue;
						}
						else 
						{
							dC2 -= XSizePers.Value;
							if(dC2<dC1) continue;
						}
						// rand below 0.25 is rescaled to 0..1 along the range; continuing the
						// example with XSizePers 2, dC1 becomes -2 and rand 0.1 gives dH 0.4 on
						// the bottom edge.
						dH = dC1 + (dC2 - dC1)*rand*4;
						TypeDirectionAnimationBack = "D" + TypeDirectionAnimationBack;
					}
					else if (rand < 0.5f)
					{
						dG = camSizeY.Value / 2 + camPos.y;
						if(IfSectionScaleRight)
						{
							dC1 += sizeHomeButton.Value;
							if(dC2<dC1) continue;
						}
						else
						{
							dC2 -= sizeHomeButton.Value;
							if(dC2<dC1) continue;
						}
						dH = dC1 + (dC2 - dC1) * (rand - 0.25f) * 4;
						TypeDirectionAnimationBack = "U" + TypeDirectionAnimationBack;
					}
					else switch (TypeDirectionAnimationBack)
					{
					    case("R"):
						    if(!IfSectionScaleRight)
						    {
							    dC3 += YSizePers.Value;
							    dC4 -= sizeHomeButton.Value;
							    if(dC4<dC3)
							    	continue;
						    }
						    
						    dG = dC3 + (dC4 - dC3) * (rand - 0.5f) * 2;
						    dH = camSizeX.Value / 2 + camPos.x;

						    break;

						case("L"):
							if(IfSectionScaleRight)
						    {
							    dC3 += YSizePers.Value;
							    dC4 -= sizeHomeButton.Value;
							    if(dC4<dC3)
							    	continue;
						    }
						    
						    dG = dC3 + (dC4 - dC3) * (rand - 0.5f) * 2;
						    dH = -camSizeX.Value / 2 + camPos.x;

						    break;

						case("F"):
						    if(rand < 0.75f)
						    {
							    if(IfSectionScaleRight)
							    {
								    dC3 += YSizePers.Value;
								    dC4 -= sizeHomeButton.Value;
								    if(dC4<dC3)
								    	continue;
							    }
							    
							    dH = -camSizeX.Value / 2 + camPos.x;
							    dG = dC3 + (dC4 - dC3) * (rand - 0.5f) * 4;
							    TypeDirectionAnimationBack = "L";
						    }
						    else{
						    	if(!IfSectionScaleRight)
						    	{
								    dC3 += YSizePers.Value;
								    dC4 -= sizeHomeButton.Value;
								    if(dC4<dC3)
								    	continue;
							    }
							    dH = camSizeX.Value / 2 + camPos.x;
							    dG = dC3 + (dC4 - dC3) * (rand - 0.75f) * 4;
							    TypeDirectionAnimationBack = "R";
						    }
					    	
					    	break;
					}
				
				storeAnimSuff.Value = TypeDirectionAnimationBack;
				// Reflecting dH to 2 * camPos.x - dH puts the point on the mirrored side, matching
				// the swapped suffix.
				if(!IfSectionScaleRight)
		        {
		        	dH = -dH + 2*camPos.x;
		        }
				
		        StoreVector.Value = new Vector3(dH, dG, zPos.Value);
		        isNotCollision = true;
	        }
	        Finish();
        }
    }
}

/*
 * Stores a random start point on the left, bottom or right edge of an x by y box pushed out by lx
 * and ly. Bottom and Right record which edge, and for the bottom which half, was picked.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Vector3")]
    public class StartPosForPryatki : FsmStateAction
    {
	    [RequiredField]
        public FsmFloat x;
        [RequiredField]
        public FsmFloat y;
		[RequiredField]
        public FsmFloat lx;
		[RequiredField]
        public FsmFloat ly;
        [RequiredField]
        public FsmFloat z;
        
        [RequiredField]
        public FsmVector3 StoreVector;
        public FsmBool Bottom;
        public FsmBool Right;

        public override void OnEnter()
        {
            

	        // Each side edge gets probability y over Lsum, and the bottom gets x over Lsum.
	        float Lsum = x.Value + 2 * y.Value;
	        float by = y.Value / Lsum;
	        float a = UnityEngine.Random.value;
	        
			
			float dI, dJ;
	        if (a < by)
	        {
	        	dI = -x.Value / 2 - lx.Value;
	        	// As a runs over [0, by), the left edge's dJ spans 0.15y down to -0.35y; the right
	        	// edge scales by 0.6 instead and spans 0.2y to -0.4y.
	        	dJ = (-a / by * y.Value + y.Value * 0.5f) * 0.5f - 0.1f*y.Value;
	        	Bottom.Value = false;
	        	Right.Value = false;
	        }
			else
			{
			    if(a < 1-by)
			    {
			        dJ = -y.Value / 2 - ly.Value;
			        float dT = (a - by) / (1 - 2 * by);
			        // Bottom points are pulled 20 percent toward the centre, and Right is set on
			        // the far half, where dT is above 0.5.
			        dI = (-x.Value / 2 + dT * x.Value)*0.8f;
			        Bottom.Value = true;
			        if(dT>0.5f)
			        	Right.Value = true;
			        else
			        	Right.Value = false;
			    	
			    }
			    else
			    {
			      	dI = x.Value / 2 + lx.Value;
			        a = 1 - a;
			        dJ = (-a / by * y.Value + y.Value * 0.5f) * 0.6f - 0.1f*y.Value;
			        Bottom.Value = false;
	        		Right.Value = true;
			    }
			}


	        StoreVector.Value = new Vector3(dI, dJ, z.Value);
	        Finish();

        }
    }
}

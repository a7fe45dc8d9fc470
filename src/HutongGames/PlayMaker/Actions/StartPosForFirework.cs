/*
 * Stores a random point on a U-shaped path: a left vertical edge, a quarter arc of radius l, a
 * bottom edge, a mirrored arc and a right edge. The stored z is taken from the input.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Vector3")]
    [Tooltip("change to corr")]
    public class StartPosForFirework : FsmStateAction
    {
        [RequiredField]
        public FsmVector3 StoreVector;
        [RequiredField]
        public FsmFloat x;
        [RequiredField]
        public FsmFloat y;
        [RequiredField]
        public FsmFloat l;
        [RequiredField]
        public FsmFloat z;

        public override void OnEnter()
        {
            
	        // Each piece takes a share of one random draw equal to its weight over Lsum: y for
	        // each side, 2l for each arc and x for the bottom, which sum to Lsum.
	        float Lsum = x.Value + 2*y.Value + 4*l.Value;
	        float by = y.Value / Lsum;
	        float bl = 2 * l.Value / Lsum;
	        float a = UnityEngine.Random.value;

	        float dI, dJ;
	        if (a < by){
	        	dI = -x.Value / 2 - l.Value;
	        	dJ = -a / by * y.Value - y.Value * 0.5f;
	        }
	        else
		    {
		        if(a < by + bl)
		        {
		        	float dT = (a - by) / bl;
		        	float dC = Mathf.Cos(dT * Mathf.PI / 2);
		        	float dS = Mathf.Sqrt(1 - dC * dC);
		        	
			    	dI = -x.Value/2 - l.Value - l.Value * dC + l.Value;
			    	dJ = -y.Value * 1.5f - l.Value * dS;
		    	}
		    	else
			    {
			        if(a < (1 - by - bl))
			        {
			        	dJ = -y.Value * 1.5f - l.Value;
			        	// Example with x 4, y 2, l 1: Lsum is 12, by and bl are 1/6, and a draw of
			        	// 0.5 gives dT 0.5, dI 0 and dJ -4, the middle of the bottom.
			        	float dT = (a - by - bl) / (1 - 2 * by - 2 * bl);
			        	dI = -x.Value / 2 + dT * x.Value;
			    	}
			    	else
			    	{
				        if(a < (1 - by))
				        {
				        	// The right half reuses the left formulas on 1 - a and mirrors x.
				        	a = 1 - a;
				        	float dT = (a - by) / bl;
				        	float dC = Mathf.Cos(dT * Mathf.PI / 2);
				        	float dS = Mathf.Sqrt(1 - dC * dC);
				        	
					    	dI = -x.Value/2 - l.Value - l.Value * dC + l.Value;
					    	dJ = -y.Value * 1.5f - l.Value * dS;
					    	dI = -dI;
				    	}
				    	else{
				        	dI = x.Value / 2 + l.Value;
				        	a = 1 - a;
				        	dJ = -a / by * y.Value - y.Value * 0.5f;
				    	}
				    }
			    }
			}

	        StoreVector.Value = new Vector3(dI, dJ, z.Value);
	        Finish();

        }
    }
}

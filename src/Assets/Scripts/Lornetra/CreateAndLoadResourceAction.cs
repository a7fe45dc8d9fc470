/*
 * Two PlayMaker actions that each do their work once on state entry and finish immediately. One
 * loads a GameObject from Resources by path into an FSM variable; the other destroys the direct
 * children of a given object whose names contain a given substring.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{

    [ActionCategory("Lornetra_GameObject")]
    public class CreateGoFromResource : FsmStateAction
    {
        public FsmString neededObjectPath;
        public FsmGameObject storeGo;

        public override void OnEnter()
        {
            // Resources.Load returns the asset itself without instantiating it; a path that finds
            // nothing stores null.
            storeGo.Value = Resources.Load<GameObject>(neededObjectPath.Value);
            Finish();
        }
    }

    public class DestroyAllChildsWithName : FsmStateAction
    {
        public FsmGameObject neededObject;
        public FsmString nameToDestroy;

        public override void OnEnter()
        {
            foreach (Transform child in neededObject.Value.transform)
            {
                GameObject go = child.gameObject;
                // Only direct children are checked, and Destroy is deferred to the end of the
                // frame, so matched children are still present while this loop runs.
                if (go.name.Contains(nameToDestroy.Value))
                {
                    Object.Destroy(go);
                }            
            }
            Finish();
        }
    }
}

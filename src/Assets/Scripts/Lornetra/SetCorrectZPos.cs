/*
 * Sets the local z of each direct child of parent from a digit in its name: 1 gives -500, 2 gives
 * 0, 3 gives 500, and any other name gives 0. The x and y values are kept.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    public class SetCorrectZPos : FsmStateAction
    {
        public FsmGameObject parent;

        public override void OnEnter()
        {
            if(parent.Value != null)
            {
                foreach (Transform item in parent.Value.transform)
                {
                    Vector3 position = item.localPosition;
                    position.z = 0;
                    // The checks run in order, so a name holding both 1 and 3, such as Item13,
                    // gets -500.
                    if (item.name.Contains("1"))
                        position.z = -500;
                    else if (item.name.Contains("2"))
                        position.z = 0;
                    else if (item.name.Contains("3"))
                        position.z = 500;

                    item.localPosition = position;
                }
            }
            Finish();
        }
    }
}

/*
 * Instantiates starPrefab under parent and places it at a local position picked by the keyword
 * found in the parent's name. SetCorrectPosition tests the keywords in a fixed order and keeps the
 * first match. Every result has z 10000, and a name that matches no keyword gets (0, 0, 10000).
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    [ActionCategory("Lornetra_Particle")]
    public class StarParticleParams : FsmStateAction
    {
        public FsmGameObject parent;
        public FsmGameObject starPrefab;

        public override void OnEnter()
        {
            // parent.Value must be set before this runs, because its transform is used both to
            // hold the clone and to read the name.
            GameObject go = Object.Instantiate(starPrefab.Value);
            go.transform.SetParent(parent.Value.transform);
            // The position is assigned after SetParent, so it is read in the new parent's local
            // space.
            go.transform.localPosition = SetCorrectPosition();

            Finish();
        }

        private Vector3 SetCorrectPosition()
        {
            // Kept when no keyword matches. The EZZ branch returns the same vector.
            Vector3 position = new Vector3(0f, 0f, 10000f);//default

            string name = parent.Value.name;

            // The first branch that matches wins. For example, a name holding both GRUZOVIK and
            // YOG gets (0, 562, 10000) and not the YOG position.
            if (name.Contains("GRUZOVIK"))
            {
                position = new Vector3(0f, 562f, 10000f);
            }
            else if (name.Contains("EZZ"))
            {
                position = new Vector3(0f, 0f, 10000f);
            }
            else if (name.Contains("ZAYAC"))
            {
                position = new Vector3(0f, -200f, 10000f);
            }
            else if (name.Contains("YOG"))
            {
                position = new Vector3(0f, 135f, 10000f);
            }
            else if (name.Contains("KOSHKA"))
            {
                position = new Vector3(223f, -94f, 10000f);
            }
            else if (name.Contains("MASHINKA"))
            {
                position = new Vector3(700f, 400f, 10000f);
            }
            else if (name.Contains("RAKETA"))
            {
                position = new Vector3(0f, 225f, 10000f);
            }
            else if (name.Contains("TUCHKA"))
            {
                position = new Vector3(55f, 300f, 10000f);
            }
            else if (name.Contains("ULITKA"))
            {
                position = new Vector3(-67f, -157f, 10000f);
            }
            else if (name.Contains("SHCHENOK"))
            {
                position = new Vector3(0f, -57f, 10000f);
            }
            else if (name.Contains("PODJOMNIY_KRAN"))
            {
                position = new Vector3(180f, 371f, 10000f);
            }
            else if(name.Contains("MYSHKA"))
            {
                position = new Vector3(246f, -64f, 10000f);
            }
            else if(name.Contains("LOSS"))
            {
                position = new Vector3(-44f, -91f, 10000f);
            }
            else if(name.Contains("EXCAVATOR"))
            {
                position = new Vector3(-350f, -170f, 10000f);
            }
            else if(name.Contains("YULA"))
            {
                position = new Vector3(0f, 230f, 10000f);
            }
            else if(name.Contains("YAHTA"))
            {
                position = new Vector3(0f, 300f, 10000f);
            }

            return position;
        }
    }
}

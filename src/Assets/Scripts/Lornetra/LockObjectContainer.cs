/*
 * Passes lockObjects to LockContentLogic once and keeps the holder across scene loads. Any copy
 * created while LockContentLogic.isInitialized is true destroys itself.
 */
using Assets.Scripts.Lornetra;
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    public class LockObjectContainer : MonoBehaviour
    {
        public GameObject[] lockObjects;

        void Awake()
        {
            if (LockContentLogic.isInitialized == false)
            {
                LockContentLogic.instance.InitializeLockObjects(lockObjects);
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}

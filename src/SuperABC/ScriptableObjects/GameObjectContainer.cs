/*
 * A ScriptableObject asset, created from the editor's asset menu, that only holds a list of
 * GameObject references.
 */
namespace SuperABC.ScriptableObjects
{
    using System.Collections.Generic;
    using UnityEngine;

    [CreateAssetMenu(fileName = "GOContainer", menuName = "SuperABC/Entities/CreateEmptyEntity")]
    public class GameObjectContainer : ScriptableObject
    {
        public List<GameObject> gameObjects;
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SuperABC.Core
{
    /// <summary>
    /// The character prefabs of the mini-games, loaded from Resources when the scene gives none.
    /// </summary>
    public class ContainerSingletone : GlobalSingletonBehaviour<ContainerSingletone>
    {
        public List<GameObject> characterContainer = new List<GameObject>();

        protected override void DoAwake()
        {
            if (characterContainer.Count == 0)
            {
                characterContainer = Resources.LoadAll<GameObject>(StringConstants.charactersPath).ToList();
            }
        }
    }
}

/*
 * An empty MonoBehaviour: attaching it adds no fields or behaviour.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace RENNOVIA.SVGTools
{
    public class MeshHandler: MonoBehaviour
    {

    }
}

/*
 * Each frame, destroys its own object once it has no children left.
 */
using UnityEngine;

public class EmptyGO_Destroyer : MonoBehaviour
{
    void Update()
    {
        if (gameObject.transform.childCount == 0)
            Destroy(gameObject);
    }
}

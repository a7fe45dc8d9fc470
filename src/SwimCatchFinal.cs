/*
 * Hides the Hand object and glides the main camera to (0, 0, −10000) at 250 units per second,
 * finishing the state once the camera is within 1 unit of that point.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SwimCatchFinal : FsmStateAction
{
    public FsmGameObject Hand;

    GameObject camera;
    Vector3 target;

    public override void OnEnter()
    {
        Hand.Value.SetActive(false);
        camera = Camera.main.gameObject;

        target = new Vector3(0, 0, -10000);
    }

    // Code that runs every frame.
    public override void OnUpdate()
    {
        camera.transform.position = Vector3.MoveTowards(camera.transform.position, target, 250 * Time.deltaTime);

        var distance = (camera.transform.position - target).magnitude;

        if (distance < 1f)
            Finish();
    }
}

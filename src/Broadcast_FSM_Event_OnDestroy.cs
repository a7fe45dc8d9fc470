using UnityEngine;
using HutongGames.PlayMaker;
using System;

/// <summary>
/// Осуществляет броадкаст ивенты при уничтожении объекта
/// </summary>
public class Broadcast_FSM_Event_OnDestroy : MonoBehaviour {

    /// <summary>
    /// Name of event to broadcast
    /// </summary>
	public String eventName;

    /// <summary>
    /// Runs whenever the object is destroyed, including on scene unload, and sends the event to
    /// every FSM.
    /// </summary>
    void OnDestroy()
    {
        PlayMakerFSM.BroadcastEvent(eventName);
    }
}

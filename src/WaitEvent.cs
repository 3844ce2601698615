/*
 * Component that exposes one WaitForTrigger, letting a coroutine yield until EndWaiting is called.
 */
using UnityEngine;

public class WaitEvent : MonoBehaviour {

    /// <summary>
    /// It is created once and never reset, so after EndWaiting any later yields on it finish at
    /// once.
    /// </summary>
    private WaitForTrigger trigger = new WaitForTrigger();

    public WaitForTrigger Trigger {
        get {return trigger;}
    }

    public void EndWaiting(){
        trigger.EndWaiting();
    }
}

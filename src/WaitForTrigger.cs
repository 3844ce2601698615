/*
 * A yield instruction that holds a coroutine until EndWaiting clears its flag.
 */
using UnityEngine;

public class WaitForTrigger : CustomYieldInstruction {

    /// <summary>
    /// Starts true, and nothing sets it back to true.
    /// </summary>
    private bool isWaiting = true;

    public override bool keepWaiting {
        get { return isWaiting; }
    }

    public void EndWaiting(){
        isWaiting = false;
    }

}

/*
 * At Start, invokes onTrigger when a stored flag equals ifTrigger; with once set, only on the
 * first such Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventIfTrigger : MonoBehaviour {
    public Items trigger;
    public bool once;
    public UnityEvent onTrigger = new UnityEvent();
    public bool ifTrigger = true;

    void Start () {
	    if (StaticData.Bool(trigger) == ifTrigger) {
            // Because of short-circuiting, the "_once" flag is only written when once is true.
            if (!once || StaticData.Once(trigger, "_once")) {
                onTrigger.Invoke();
            }
        }
    }
}

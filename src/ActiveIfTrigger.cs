/*
 * Shows or hides this GameObject at Awake by comparing a stored progress flag with ifTrigger,
 * optionally only on the first load.
 */
using UnityEngine;

public class ActiveIfTrigger : MonoBehaviour {
    public Items trigger;
    public bool once;
    public bool ifTrigger = true;

    void Awake() {
        bool active = StaticData.Bool(trigger) == ifTrigger;
        if (active && once) {
            // Once sets the trigger's "_once" flag and returns true only while it was unset, so
            // later loads hide the object.
            active = StaticData.Once(trigger, "_once");
        }

        gameObject.SetActive(active);
    }
}

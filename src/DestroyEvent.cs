/*
 * When this component is destroyed, it also requests destruction of its GameObject.
 */
using UnityEngine;

public class DestroyEvent : MonoBehaviour {
    public void OnDestroy() {
        DestroyObject(gameObject);
    }
}

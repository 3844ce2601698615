/*
 * An asset holding an array of back prefabs for LevelStyler.
 */
using UnityEngine;

[CreateAssetMenu]
public class Backs : ScriptableObject {
    public GameObject[] backs;
}

/*
 * An asset holding the ColorData palettes given to LevelStyler.
 */
using UnityEngine;

[CreateAssetMenu]
public class Paletes : ScriptableObject {
    public ColorData[] paletes;
}

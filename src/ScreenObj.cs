/*
 * Marks a UI screen for ScreenManager; the priority difference sets slide direction and distance.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ScreenObj : MonoBehaviour {
    public int priority = 0;
}

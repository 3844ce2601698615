/*
 * Slides UI screens horizontally. Transition activates the new screen and restarts the clock;
 * Update then advances time by Time.smoothDeltaTime, moves the active screen from an offset toward
 * its origin and the previous one from its origin away, and deactivates the previous screen once
 * time reaches transitionTime. The offset is one screen width, scaled and signed by the difference
 * in priority between the two screens.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {
    ScreenObj prevScreen;
    ScreenObj activeScreen;

    public float transitionTime = 1f;
    /// <summary>
    /// Above any transitionTime, so no transition runs before the first Transition call.
    /// </summary>
    float currentTime = float.MaxValue;

    public void Transition(ScreenObj toScreen) {
        // Requesting the screen already active does nothing, not even restarting the slide.
        if (toScreen != activeScreen) {
            if (IsTransition()) {
                // Finishing a running slide first deactivates its outgoing screen, so only two
                // screens move at once.
                ForceEnd();
            }

            toScreen.gameObject.SetActive(true);

            prevScreen = activeScreen;
            activeScreen = toScreen;
            currentTime = 0;
        }
    }

    void Update() {
        if (IsTransition()) {
            UpdatePosition();
        }
    }

    void ForceEnd() {
        // UpdatePosition still adds a frame's time, pushing currentTime past transitionTime so the
        // previous screen is disabled.
        currentTime = transitionTime;
        UpdatePosition();
    }

    void UpdatePosition() {
        // Time is advanced before positions are computed, so the first frame already shows a step.
        currentTime += Time.smoothDeltaTime;
        RectTransform active = activeScreen.GetComponent<RectTransform>();
        Vector3 dir = TransitionDirection();
        float n = Norm();

        active.localPosition = dir * (1 - n);

        if (prevScreen != null) {
            RectTransform prev = prevScreen.GetComponent<RectTransform>();
            prev.localPosition = -dir * n;

            if (!IsTransition()) {
                prev.gameObject.SetActive(false);
            }
        }
    }

    float Norm() {
        float n = currentTime / transitionTime;
        n = Splines.Catmullrom(n, -4f, 0f, 1f, 0f);
        return n;
    }

    Vector3 TransitionDirection() {
        Vector3 dir = new Vector3(Screen.width, 0, 0);
        // Screen.width is in pixels; converting it into the active screen's local space lets
        // localPosition offsets cover that width.
        dir = activeScreen.transform.InverseTransformVector(dir);
        if (prevScreen != null) {
            // Example: going from priority 0 to 1 gives factor -1, so the new screen enters from
            // the left and the old one leaves to the right; equal priorities give no slide, and a
            // first screen enters from the right.
            dir *= prevScreen.priority - activeScreen.priority; 
        }

        return dir;
    }

    bool IsTransition() {
        return currentTime < transitionTime;
    }
}

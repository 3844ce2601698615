/*
 * Star showing how many moves remain to earn it. SetScore updates the text, deactivates the star
 * at once when it starts at zero, or plays the hide sound and animation when the count drops to
 * zero. FlyToTarget runs a delayed arc flight that ends by reparenting the star to the target and
 * playing the Hit animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class ScoreStar : MonoBehaviour {
    public Text movesText;
    public GameObject target;
    public float flyTime = 2f;
    public float delay = 5f;
    public float offsetY = 100f;
    /// <summary>
    /// Count from the previous SetScore call; 0 before the first.
    /// </summary>
    int moves;

    public void SetScore(int moves) {
        if (moves > 0) {
            movesText.text = moves.ToString();
        } else if (this.moves == 0) {
            gameObject.SetActive(false);
        } else {
            Sounds.Instance.StarHide();
            GetComponent<Animator>().SetTrigger("Hide");
        }

        this.moves = moves;
    }

    public void FlyToTarget() {
        StartCoroutine(FlyCoroutine());
    }

    IEnumerator FlyCoroutine() {
        yield return new WaitForSeconds(delay);

        movesText.text = string.Empty;
        Vector3 startPos = gameObject.transform.position;
        float time = 0;
        while (time < flyTime) {
            time += Time.deltaTime;
            float n = time / flyTime;

            SetPosition(startPos, n);

            yield return new WaitForEndOfFrame();
        }

        // Passing true keeps the world position, so the star stays where the flight ended.
        gameObject.transform.SetParent(target.transform, true);
        Sounds.Instance.StarGet();
        GetComponent<Animator>().SetTrigger("Hit");
    }

    void SetPosition(Vector3 startPos, float n) {
        // Clamping keeps the last frame, where time may overshoot flyTime, exactly on the target.
        n = Mathf.Clamp01(n);

        Vector3 pos = Vector3.Lerp(startPos, target.transform.position, n);
        // The sine arc adds offsetY at the midpoint n = 0.5 and nothing at both ends; the star
        // also turns one full rotation, and the target position is re-read each frame.
        pos.y += Mathf.Sin(Mathf.PI * n) * offsetY;

        gameObject.transform.position = pos;
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, 360 * n);
    }
}

/*
 * Gives UI callbacks a way to fade a Graphic to double the delta color, or back to white, over
 * time seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TintChage : MonoBehaviour {
    public Graphic target;
    public Color delta = Color.gray;
    public float time = 0.2f;

	public void Hilight(){
        // Alpha is doubled too, so the default gray (0.5,0.5,0.5,1) becomes (1,1,1,2).
        target.CrossFadeColor(delta * 2, time, true, true);
    }

    public void Normal() {
        target.CrossFadeColor(Color.white, time, false, true);
    }
}

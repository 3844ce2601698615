/*
 * Applies ColorData palette entries to UI Graphics at Start and whenever the component is edited,
 * optionally keeping each graphic's current alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorStyle : MonoBehaviour {
    public ColorData style;
    public Record[] elements;

    [System.Serializable]
    public struct Record {
        public int colorId;
        public Graphic graphics;
        public bool setAlpha;
    }

    public void ApplyStyle() {
        if (style != null) {
            foreach (Record r in elements) {
                Color clr = style.Color(r.colorId);

                // Example: palette color (1,0,0,1) on a graphic with alpha 0.5 gives (1,0,0,0.5).
                if (!r.setAlpha) {
                    clr.a = r.graphics.color.a;
                }

                r.graphics.color = clr;
            }
        }
    }

	void Start () {
		ApplyStyle();
	}

    void OnValidate() {
        ApplyStyle();
    }
}

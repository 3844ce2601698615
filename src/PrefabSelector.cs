/*
 * Shows one prefab instance at a time: SelectPrefab destroys the previous instance, then
 * instantiates the chosen entry's prefab under that entry's parent.
 */
using UnityEngine;

[System.Serializable]
public class SubstituteData {
    public GameObject parent;
    public GameObject prefab;
}

public class PrefabSelector : MonoBehaviour {
    public SubstituteData[] prefabs = new SubstituteData[0];
    
    GameObject selectedPrefab;

    public void Clear() {
        if (selectedPrefab != null) {
            DestroyObject(selectedPrefab);
        }
    }

    public void SelectPrefab(int id) {
        Clear();

        // An id outside the array throws; a null entry only clears.
        if (prefabs[id] != null) {
            selectedPrefab = Instantiate(prefabs[id].prefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent.
            selectedPrefab.transform.SetParent(prefabs[id].parent.transform, false);
        }
    }
}

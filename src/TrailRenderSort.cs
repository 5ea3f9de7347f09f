/*
 * On Start, moves this object's TrailRenderer to the "particle" sorting layer at order 1.
 */
using UnityEngine;

public class TrailRenderSort : MonoBehaviour {
    TrailRenderer trail;
	// Use this for initialization
	void Start () {
        trail = transform.GetComponent<TrailRenderer>();
        trail.sortingLayerName = "particle";
        trail.sortingOrder = 1;
    }
}

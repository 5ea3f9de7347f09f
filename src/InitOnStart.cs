/*
 * Fills the required LoopScrollRect's cells from index 0 on Start.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(LoopScrollRect))]
public class InitOnStart : MonoBehaviour {

	void Start () {
		GetComponent<LoopScrollRect>().RefillCells(0);
	}
}

// Stand-in for LoopScrollRect (qiankanglai's looping scroll view, namespace UnityEngine.UI):
// RefillCells fills the content with cells made from the cell prefab, from a given index on.
// No scrolling and no viewport: every cell from the index to totalCount is made.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        /// <summary>The cell prefab (a Resources path in a view).</summary>
        public GameObject prefabSource;
        public int totalCount;
        public RectTransform content;

        public void RefillCells(int offset = 0)
        {
            // The old cells leave the content at once and are destroyed at the end of the frame.
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                Transform cell = content.GetChild(i);
                cell.SetParent(null, false);
                Destroy(cell.gameObject);
            }
            for (int index = Math.Max(offset, 0); index < totalCount; index++)
            {
                Instantiate(prefabSource, content);
            }
        }
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
    }
}

// Stand-in for EnhancedUI's EnhancedScroller: ReloadData asks the delegate for every cell and keeps
// the cells as children, named "Cell<index>"; a new delegate loads on the scroller's next update.
// Nothing scrolls on screen.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public int dataIndex;
        public int cellIndex;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        IEnhancedScrollerDelegate scrollerDelegate;
        bool reload;
        public IEnhancedScrollerDelegate Delegate { get => scrollerDelegate; set { scrollerDelegate = value; reload = true; } }
        public int StartDataIndex { get; private set; }
        readonly List<EnhancedScrollerCellView> cells = new List<EnhancedScrollerCellView>();

        void Update()
        {
            if (reload && Delegate != null) ReloadData();
        }

        public void ReloadData()
        {
            reload = false;
            foreach (var cell in cells) Destroy(cell.gameObject);
            cells.Clear();
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                // Every cell is built at once here, unlike the real scroller, which builds only
                // the cells in view.
                var cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = cell.cellIndex = i;
                cell.name = "Cell" + i;
                cells.Add(cell);
            }
        }
        /// <summary>
        /// Always instantiates; the real scroller reuses a recycled cell first.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab) => Instantiate(cellPrefab, transform);
        public void JumpToDataIndex(int dataIndex) => StartDataIndex = dataIndex;
    }
}

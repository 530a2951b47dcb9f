// Stand-in for the Unity UI Extensions library (UnityEngine.UI.Extensions FancyScrollView): a scroll view that keeps
// cellData and an optional context, creates cells from cellBase under cellContainer, and gives each visible cell its
// data index, data and normalized position ((index - position) * cellInterval + cellOffset, visible within 0..1).
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public sealed class FancyScrollViewNullContext { }

    public class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        [SerializeField] protected float cellInterval = 0.2f;
        [SerializeField] protected float cellOffset = 0.5f;
        [SerializeField] protected GameObject cellBase;
        [SerializeField] protected Transform cellContainer;

        protected List<TData> cellData = new List<TData>();
        protected TContext context;
        private readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        private float currentPosition;

        /// <summary>Hides the cell template; cells are its copies.</summary>
        protected void Awake()
        {
            cellBase.SetActive(false);
        }

        protected void SetContext(TContext context)
        {
            this.context = context;
            cells.ForEach(c => c.SetContext(context));
        }

        /// <summary>Redraws every visible cell, its content included.</summary>
        protected void UpdateContents() { Refresh(true); }

        /// <summary>Scrolls to <paramref name="position"/> (in data indexes) and redraws.</summary>
        protected void UpdatePosition(float position)
        {
            currentPosition = position;
            Refresh(false);
        }

        private void Refresh(bool contents)
        {
            int used = 0;
            for (int i = 0; i < cellData.Count; i++)
            {
                float position = (i - currentPosition) * cellInterval + cellOffset;
                if (position < 0f || position > 1f) continue;
                if (used == cells.Count) cells.Add(CreateCell());
                var cell = cells[used++];
                bool changed = contents || cell.DataIndex != i || !cell.gameObject.activeSelf;
                cell.DataIndex = i;
                cell.SetVisible(true);
                if (changed) cell.UpdateContent(cellData[i]);
                cell.UpdatePosition(position);
            }
            for (; used < cells.Count; used++) cells[used].SetVisible(false);
        }

        private FancyScrollViewCell<TData, TContext> CreateCell()
        {
            GameObject go = Instantiate(cellBase, cellContainer);
            go.SetActive(true);
            var cell = go.GetComponent<FancyScrollViewCell<TData, TContext>>();
            cell.SetContext(context);
            cell.DataIndex = -1;
            return cell;
        }
    }

    public class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext> { }

    public class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; }

        public virtual void SetContext(TContext context) { }

        public virtual void UpdateContent(TData itemData) { }

        public virtual void UpdatePosition(float position) { }

        public virtual void SetVisible(bool visible) { gameObject.SetActive(visible); }
    }

    public class FancyScrollViewCell<TData> : FancyScrollViewCell<TData, FancyScrollViewNullContext> { }
}

// Stand-in for the carousel of UI Extensions (FancyScrollView, FancyScrollViewCell,
// ScrollPositionController), written from its callers: cells are copied from a cell prefab for the
// items in view, a scroll position moves by drag or by ScrollTo over time, each step is reported to
// OnUpdatePosition and the item it settles on to OnItemSelected.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public abstract class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; } = -1;

        public virtual void SetContext(TContext context) { }

        public abstract void UpdateContent(TData itemData);

        public abstract void UpdatePosition(float position);
    }

    public abstract class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        /// <summary>The distance between two cells, as a share of the view.</summary>
        [SerializeField] protected float cellInterval = 0.25f;
        /// <summary>Where the selected cell stands, as a share of the view.</summary>
        [SerializeField] protected float cellOffset = 0.5f;
        [SerializeField] protected bool loop = true;
        [SerializeField] protected GameObject cellBase;
        [SerializeField] protected Transform cellContainer;

        protected List<TData> cellData = new List<TData>();
        protected TContext context;

        readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        float currentPosition;

        protected void Awake() { }

        protected void SetContext(TContext context)
        {
            this.context = context;
            foreach (var cell in cells)
                cell.SetContext(context);
        }

        protected void UpdateContents() => Refresh(currentPosition, true);

        protected void UpdatePosition(float position) => Refresh(position, false);

        void Refresh(float position, bool forceUpdate)
        {
            currentPosition = position;
            int count = cellData.Count;
            int used = 0;
            if (count > 0)
            {
                int first = (int)Math.Floor(position - cellOffset / cellInterval);
                int last = (int)Math.Ceiling(position + (1 - cellOffset) / cellInterval);
                for (int i = first; i <= last; i++)
                {
                    float viewPosition = cellOffset + (i - position) * cellInterval;
                    int index = loop ? ((i % count) + count) % count : i;
                    if (viewPosition < 0 || viewPosition > 1 || index < 0 || index >= count)
                        continue;
                    if (used == cells.Count)
                    {
                        var cell = Instantiate(cellBase, cellContainer).GetComponent<FancyScrollViewCell<TData, TContext>>();
                        cell.SetContext(context);
                        cells.Add(cell);
                    }
                    var current = cells[used++];
                    bool changed = forceUpdate || current.DataIndex != index || !current.gameObject.activeSelf;
                    current.DataIndex = index;
                    current.gameObject.SetActive(true);
                    if (changed)
                        current.UpdateContent(cellData[index]);
                    current.UpdatePosition(viewPosition);
                }
            }
            for (int i = used; i < cells.Count; i++)
                cells[i].gameObject.SetActive(false);
        }
    }

    public class ScrollPositionController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class UpdatePositionEvent : UnityEvent<float> { }
        [Serializable] public class ItemSelectedEvent : UnityEvent<int> { }

        /// <summary>How many pixels of drag move the scroll by one item.</summary>
        [SerializeField] float pixelsPerItem = 270f;
        [SerializeField] bool loop = true;

        public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
        public ItemSelectedEvent OnItemSelected = new ItemSelectedEvent();
        public event Action OnDragBegin = () => { };
        public event Action OnDragEndBegin = () => { };

        int dataCount;
        float position;
        float velocity;
        bool autoScrolling;
        float scrollFrom, scrollTo, scrollStart, scrollDuration;

        public void SetDataCount(int count) => dataCount = count;

        public float GetVelocity() => velocity;

        public int GetIndexPosition()
        {
            int index = (int)Math.Round(position);
            if (dataCount == 0)
                return 0;
            return loop ? ((index % dataCount) + dataCount) % dataCount : Math.Clamp(index, 0, dataCount - 1);
        }

        public void ScrollTo(int index, float duration)
        {
            if (dataCount == 0)
                return;
            float target = index;
            if (loop)
            {
                // The nearest position that shows that item.
                int current = (int)Math.Round(position);
                int offset = ((index - current) % dataCount + dataCount) % dataCount;
                if (offset > dataCount / 2)
                    offset -= dataCount;
                target = current + offset;
            }
            else
            {
                target = Math.Clamp(index, 0, dataCount - 1);
            }
            scrollFrom = position;
            scrollTo = target;
            scrollStart = Time.time;
            scrollDuration = duration;
            autoScrolling = true;
            if (duration <= 0)
                Step(1);
        }

        void Update()
        {
            if (autoScrolling)
                Step(Mathf.Clamp01((Time.time - scrollStart) / scrollDuration));
        }

        void Step(float t)
        {
            float eased = 1 - (1 - t) * (1 - t);
            float next = scrollFrom + (scrollTo - scrollFrom) * eased;
            velocity = Time.deltaTime > 0 ? (next - position) / Time.deltaTime : 0;
            SetPosition(next);
            if (t >= 1)
            {
                autoScrolling = false;
                velocity = 0;
                OnItemSelected.Invoke(GetIndexPosition());
            }
        }

        void SetPosition(float value)
        {
            position = value;
            OnUpdatePosition.Invoke(position);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            autoScrolling = false;
            OnDragBegin();
        }

        public void OnDrag(PointerEventData eventData)
        {
            float next = position - eventData.delta.x / pixelsPerItem;
            velocity = Time.deltaTime > 0 ? (next - position) / Time.deltaTime : 0;
            SetPosition(next);
        }

        /// <summary>
        /// Snaps straight to the nearest whole item over a quarter second, without the inertia with
        /// which the UI Extensions controller can let the scroll coast on its velocity before
        /// snapping.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            OnDragEndBegin();
            ScrollTo((int)Math.Round(position), 0.25f);
        }
    }
}

/*
 * Drives a FancyScrollView carousel of ScrollbarElement items. The serialized
 * ScrollPositionController reports position, selection and drag events, and this class redraws
 * cells and toggles the two arrow buttons in response. Data arrives through UpdateData, and
 * selection changes flow from the controller into the context's SelectedIndex. Cell presses, arrow
 * presses and ScrollTo all end in the controller's ScrollTo. The arrows are hidden while a drag is
 * in progress and shown again once the controller reports zero velocity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class LoopScrollBar : FancyScrollView<ScrollbarElement, ScrollbarViewContext>
{
    [SerializeField]
    ScrollPositionController positionController;
    AnalyticManager analytic;
    bool isDragScroll;
    public GameObject buttonLeft;
    public GameObject buttonRight;
    SoundManager sound;
    
    void Awake()
    {
        sound = Toolbox.GetManager<SoundManager>();
        positionController.OnUpdatePosition.AddListener(UpdatePosition);
        positionController.OnItemSelected.AddListener(CellSelected);
        positionController.OnDragBegin += OnDrag;
        positionController.OnDragEndBegin += OnEndDrag;

        SetContext(new ScrollbarViewContext
        {
            OnPressedCell = OnPressedCell,
        });

        base.Awake();
        analytic = Toolbox.GetManager<AnalyticManager>();
    }

    void Update()
    {
        // Arrows come back only when the controller has fully stopped and no drag is active.
        // OnDrag hid them, and OnEndDrag alone does not restore them.
        if ( Mathf.Abs(positionController.GetVelocity()) == 0 && !isDragScroll )
        {
            if ( !buttonLeft.activeSelf )
            {
                buttonLeft.SetActive(true);
            }
            if ( !buttonRight.activeSelf )
            {
                buttonRight.SetActive(true);
            }
        }
    }

    public void UpdateData( List<ScrollbarElement> data )
    {
        cellData = data;
        // The controller is given the new item count before the cells are redrawn.
        positionController.SetDataCount( cellData.Count );
        UpdateContents();
    }

    void OnDrag()
    {
        isDragScroll = true;
        analytic.SkinsScroll();
        buttonLeft.SetActive(false);
        buttonRight.SetActive(false);
        sound.Play("Scroll");
    }

    void OnEndDrag()
    {
        isDragScroll = false;
    }

    public void OnPressedCell( ScrollbarViewCell cell )
    {
        positionController.ScrollTo( cell.DataIndex, 0.4f );
    }

    void CellSelected( int cellIndex )
    {
        // Stores the controller's chosen index in the shared context so the cells read it on the
        // following redraw.
        context.SelectedIndex = cellIndex;
        UpdateContents();
    }

    public void ScrollTo(int index)
    {
        positionController.ScrollTo(index, 0.4f);
    }

    public void NextElement()
    {
        // Steps one item from the controller's current index, so index 3 scrolls to 4; the 0.4
        // duration comes from ScrollTo.
        int newIndex = positionController.GetIndexPosition() + 1;
        ScrollTo(newIndex);
        analytic.SkinsScroll();
    }

    public void PrevElement()
    {
        int newIndex = positionController.GetIndexPosition() - 1;
        ScrollTo(newIndex);
        analytic.SkinsScroll();
    }

    public void UpdateBar()
    {
        UpdateContents();
    }
}

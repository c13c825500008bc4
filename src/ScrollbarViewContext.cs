/*
 * Shared state passed to every carousel cell through SetContext: a callback for cell presses and
 * the index of the selected cell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
public class ScrollbarViewContext
{
    /// <summary>
    /// Event called when Cell is pressed
    /// Cellが押された時に呼ばれるイベント
    /// </summary>
    public Action<ScrollbarViewCell> OnPressedCell;

    /// <summary>
    /// Selected index
    /// 選択中のインデックス
    /// </summary>
    public int SelectedIndex;
}

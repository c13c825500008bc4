/*
 * Turns four on-screen buttons into a held direction: a press adds a step, a release takes it
 * back, and Update reports both sums through OnDelta every frame.
 */
using UnityEngine;

public class ArrowControl : AbstactControl
{
    public EventButton leftBtn;
    public EventButton rightBtn;
    public EventButton upBtn;
    public EventButton downBtn;

    private float horizontal = 0;
    private float vertical = 0;

    void Start()
    {
        // Release undoes the press, so horizontal stays the net of held buttons, e.g. left and
        // right held together give 0.
        leftBtn.OnUp = () => SetHorizontal(1);
        leftBtn.OnDown = () => SetHorizontal(-1);

        rightBtn.OnUp = () => SetHorizontal(-1);
        rightBtn.OnDown = () => SetHorizontal(1);

        upBtn.OnUp = () => SetVertical(-1);
        upBtn.OnDown = () => SetVertical(1);

        downBtn.OnUp = () => SetVertical(1);
        downBtn.OnDown = () => SetVertical(-1);

        int value = MyGroupVariable.Instance.Value;

        // Shown only for group 3 or 4, where SwypeControl turns itself off.
        if (value != 3 && value != 4) {
            this.gameObject.SetActive(false);
        }
    }

    void SetHorizontal(float value)
    {
        horizontal += value;
    }

    void SetVertical(float value)
    {
        vertical += value;
    }

    void Update()
    {
        OnDelta(horizontal, vertical);
    }
}

/*
 * Shows an animated combo banner whenever the score combo passes 3, and grows the banner with each
 * further step.
 */
using UnityEngine;

public class ComboHandler : MonoBehaviour
{
    public ComboElement comboElement;

    Animator animator;

    void Start()
    {
        animator = comboElement.GetComponent<Animator>();
        var scoreData = Toolbox.Instance.GetBind<ScoreData>();

        var comboText = LOC._("Combo");

        scoreData.Combo.OnChange += (value) => {
            if (value > 3) {
                animator.SetTrigger("Combo");
                // The scale is 0.8 at combo 4 plus 0.1 for each step after it, so combo 6 gives
                // 1.0. There is no upper cap.
                var newScale = 0.8f + (value - 4) * 0.1f;
                comboElement.gameObject.transform.localScale = new Vector3(newScale, newScale, newScale);

                comboElement.SetText($"<size=90>x{value}</size> {comboText}!");
            }
        };
    }
}

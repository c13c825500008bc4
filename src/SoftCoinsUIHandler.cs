/*
 * Copies the soft coin balance into a text label each time the balance changes.
 */
using TMPro;
using UnityEngine;

public class SoftCoinsUIHandler : MonoBehaviour
{
    public TextMeshProUGUI valueText;

    void Start()
    {
        SoftCoinsVariable.Instance.React.OnChange += OnValueChange;
    }

    void OnDestroy()
    {
        SoftCoinsVariable.Instance.React.OnChange -= OnValueChange;
    }

    void OnValueChange(int value)
    {
        valueText.text = value.ToString();
    }
}

/*
 * Holds the text label that ComboHandler fills with the current combo count.
 */
using TMPro;
using UnityEngine;


public class ComboElement : MonoBehaviour
{
    public TextMeshProUGUI ComboText;

    public void SetText(string text)
    {
        ComboText.text = text;
    }
}

/*
 * Replaces the TextMeshPro text with the LOC translation of locID, once, in Awake.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LocTextPro : MonoBehaviour
{
    public string locID;
    TextMeshProUGUI text;

    void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
        text.text = LOC._( locID );
    }
}

using TMPro;
using UnityEngine;

public class LevelUpComponent : MonoBehaviour
{
    public TextMeshProUGUI textField;

    // Start is called before the first frame update
    void Start()
    {
        textField.text = LOC._("Level Up!");
    }
}

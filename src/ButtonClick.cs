/*
 * Plays a named sound through the SoundManager each time the Button on this GameObject is clicked.
 * The manager is fetched once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class ButtonClick : MonoBehaviour
{
    public string soundName = "Click";
    SoundManager sound;
    Button button;

    void Start()
    {
        sound = Toolbox.GetManager<SoundManager>();

        button = GetComponent<Button>();
        button.onClick.AddListener(PlaySound);
    }

    void PlaySound()
    {
        sound.Play(soundName);
    }
}

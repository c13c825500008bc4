/*
 * A bomb cell: Collect hides its sprite, starts the explosion animation, shakes the camera and
 * plays the bomb sound; the animation's callback then destroys the cell and the animation object.
 */
using UnityEngine;

public class BombHandler : AbstractCell
{
    public GameObject anim;
    public AnimCallbacker animCallbacker;

    private SoundManager sound;
    private CameraShake cameraShake;

    void Awake()
    {
        animCallbacker.OnAnimCallback += OnEndAnim;
        cameraShake = Toolbox.GetManager<CameraShake>();
        sound = Toolbox.GetManager<SoundManager>();
    }

    private void OnEndAnim(string args)
    {
        Destroy(this.gameObject);
        Destroy(this.anim);
    }

    public override void Collect()
    {
        Destroy(this.gameObject.GetComponent<SpriteRenderer>());
        anim.SetActive(true);
        cameraShake.ShakeBig();
        sound.Play("Bomb");
    }
}

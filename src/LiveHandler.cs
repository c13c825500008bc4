/*
 * A life cell: Collect fires a fireball from this cell toward the death line's current height,
 * plays its sound, then destroys the cell.
 */
using UnityEngine;

public class LiveHandler : AbstractCell
{
    public GameObject fireBallPrefab;

    private SoundManager sound;

    void Awake()
    {
        sound = Toolbox.GetManager<SoundManager>();
    }

    public override void Collect()
    {
        try {
            DeathLine deathLine = Toolbox.GetManager<DeathLine>();
            var fireBall = Instantiate(fireBallPrefab, this.transform.position, Quaternion.identity);
            fireBall.GetComponent<FireBallFX>()?.FireToPosition(this.transform.position, new Vector2(0, deathLine.currenHeight), 20);
            sound.Play("Fireball");
        } catch {
            Debug.Log("[LiveHandler] Error Fireball");
        }

        Destroy(this.gameObject);
    }
}

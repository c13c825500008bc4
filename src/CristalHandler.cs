/*
 * A crystal cell that breaks when the player collects it, when it nears the death line, or when
 * DestroyThis is called directly with the default bomb type. Breaking removes the sprite and plays
 * one sound; the player and bomb paths wait for destroyFx's animation callback, while the
 * death-line path finishes at once and leaves splinters.
 */
using UnityEngine;
using System;
using ru.melvanor.utils;

public class CristalHandler : AbstractCell {

    public GameObject destroyFx;
    public GameObject splinters;
    public Sprite[] spriteVariants;

    private TypeDestroy typeDestroy;
    private HealthData healthData;

    private DeathLine deathLine;
    private SoundManager sound;
    private Action<TypeDestroy> DestroyAction = (TypeDestroy a) => { };

    public bool isDestroy = false;
    private bool isSoundPlay = false;

    private void Awake() {
        sound = Toolbox.GetManager<SoundManager>();
        deathLine = Toolbox.GetManager<DeathLine>();
        healthData = Toolbox.Instance.GetBind<HealthData>();
        // EndAnimFX destroys the effect and the crystal; it runs on the effect's animation
        // callback, or directly in the death-line case.
        destroyFx.GetComponent<AnimCallbacker>().OnAnimCallback += EndAnimFX;
        typeDestroy = TypeDestroy.bomb;

        DestroyAction = SplintersCreate;

        if (spriteVariants.Length > 0) {
            GetComponent<SpriteRenderer>().sprite = Tools.Random(spriteVariants);
        }
    }

    void EndAnimFX(string nameParam) {
        DestroyAction?.Invoke(typeDestroy);
        Destroy(destroyFx);
        Destroy(this.gameObject);
    }

    public override void Collect() {
        if (!isDestroy) {
            PlaySound();
            typeDestroy = TypeDestroy.player;
            DestroyThis();
        }
    }

    void SplintersCreate(TypeDestroy type) {
        // Splinters appear only in the death-line case; their animator gets a trigger named after
        // the enum value, showLump, and their score effect component is removed.
        if(type == TypeDestroy.showLump) {
            GameObject splint = Instantiate(splinters, this.transform.position, Quaternion.identity);
            splint.transform.parent = this.transform.parent;
            splint.GetComponent<Animator>().SetTrigger(type.ToString());
            Destroy(splint.GetComponent<SplintersToScoreFX>());
        }
    }

    public void DestroyThis() {
        if (!isDestroy) {
            if(typeDestroy != TypeDestroy.showLump) {
                destroyFx.SetActive(true);
            } else {
                EndAnimFX("");
            }
            
            Destroy(this.gameObject.GetComponent<SpriteRenderer>());
            PlaySound();
        }
        // Set after the branch so repeated calls from Collect or Update do nothing.
        isDestroy = true;
    }

    void PlaySound() {
        if (!isSoundPlay) {
            isSoundPlay = true;
            sound.Play("DestroyCristal");
        }
    }

    private void Update() {
        // Fires once the crystal is less than half a unit above the death line, adding 1 through
        // ChageDeathPosition before breaking.
        if (!isDestroy && transform.position.y < deathLine.transform.position.y + 0.5f) {
            healthData.ChageDeathPosition(1, this.transform);
            typeDestroy = TypeDestroy.showLump;
            DestroyThis();
        }
    }

    enum TypeDestroy {
        player = 0,
        showLump = 1,
        bomb = 2
    }
}

/*
 * A trap cell; Collect does nothing but destroy the game object.
 */
using UnityEngine;

public class TrapHandler : AbstractCell {

    public override void Collect() {
        Destroy(this.gameObject);
    }
}

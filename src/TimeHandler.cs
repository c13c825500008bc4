/*
 * A time cell whose Collect only destroys its own game object.
 */
using UnityEngine;

public class TimeHandler : AbstractCell
{
    public override void Collect()
    {
        Destroy(this.gameObject);
    }
}

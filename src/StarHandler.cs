/*
 * A star cell; collecting it only destroys its game object.
 */
using UnityEngine;

public class StarHandler : AbstractCell
{
    public override void Collect()
    {
        Destroy(this.gameObject);
    }
}

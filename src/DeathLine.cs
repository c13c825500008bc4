/*
 * Moves the death line whenever HealthData's DeathLinePosition changes, to a height that rises by
 * stepHeight per unit and is capped at maxPosition.
 */
using UnityEngine;

public class DeathLine : AbstractManager
{

    HealthData healthData;

    public float startPosition;
    public float maxPosition;
    public float stepHeight;

    public float currenHeight;

    private int oldValue = 0;

    private SoundManager sound;

    public override void OnInit()
    {
    }

    void Start()
    {
        sound = Toolbox.GetManager<SoundManager>();

        healthData = Toolbox.Instance.GetBind<HealthData>();

        healthData.DeathLinePosition.OnChange += value =>
        {
            // E.g. startPosition 1, stepHeight 0.5 and value 3 give 2.5, unless maxPosition is
            // lower.
            float height = Mathf.Min(maxPosition, startPosition + value * stepHeight);

            var sett = value - oldValue < 0 ? 0.1f : 0.6f;

            StartCoroutine(Tools.ToPosition(this.transform, new Vector3(0, height, 0), sett));
            // Holds the target at once, before the move ends; LiveHandler aims fireballs at it.
            currenHeight = height;
            oldValue = value;
            sound.Play("ShowLampMove");
        };
    }
}

/*
 * Flies a fireball from a start point to an end point at a given speed, facing across its path. On
 * arrival it spawns an explosion at x 0, half a unit below the target, parents it to DeathLine and
 * removes it after 1 s. It also shakes the camera, calls ChageDeathPosition(-1) on the player's
 * health data and plays the explosion sound.
 */
using UnityEngine;

public class FireBallFX : MonoBehaviour
{

    public GameObject FireBallExplosion;

    HealthData playerHealth;
    DeathLine deathLine;
    CameraShake cameraShake;
    SoundManager sound;
    private void Awake()
    {
        deathLine = Toolbox.GetManager<DeathLine>();
        cameraShake = Toolbox.GetManager<CameraShake>();
        playerHealth = Toolbox.Instance.GetBind<HealthData>();
        sound = Toolbox.GetManager<SoundManager>();
    }

    public void FireToPosition(Vector3 startPosition, Vector3 endPosition, float speed = 20)
    {
        transform.position = startPosition;
        // Flight time is distance over speed, ignoring z; 10 units at the default speed of 20 take
        // 0.5 s.
        float time = Vector2.Distance(startPosition, endPosition) / speed;
        StartCoroutine(Tools.ToPosition(transform, endPosition, time, () =>
        {
            Explosion(endPosition);
        }));
        // Points the local x axis at the flight direction rotated 90° counterclockwise. A fall
        // straight down, (0,-1), gives right = (1,0).
        transform.right = new Vector2(-(endPosition - startPosition).y, (endPosition - startPosition).x);
    }

    void Explosion(Vector3 position)
    {
        Vector2 explositionPosition = new Vector2(0, position.y - 0.5f);
        var explo = Instantiate(FireBallExplosion, explositionPosition, Quaternion.identity);
        Destroy(explo, 1);
        // Unity destroys the object at the end of the frame, so the following lines still run.
        Destroy(gameObject);
        explo.transform.parent = deathLine.transform;
        cameraShake.ShakeSmall();
        playerHealth.ChageDeathPosition(-1);
        sound.Play("Explosion");
    }
}

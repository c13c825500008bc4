/*
 * Flies the object to the ScorePresenter's position over timeToPosition seconds and then destroys
 * it. If no ScorePresenter exists, it is destroyed at once.
 */
using UnityEngine;

public class SplintersToScoreFX : MonoBehaviour
{
    Vector3 oldPosition;
    Vector3 newPosition;
    public float timeToPosition;

    private void Start()
    {
        var scoreData = FindObjectOfType<ScorePresenter>();
        if (scoreData != null)
        {
            oldPosition = transform.position;
            // The target is read once at Start, so later moves of the score display are not
            // followed.
            newPosition = scoreData.transform.position;
            StartCoroutine(Tools.ToPosition(transform, newPosition, timeToPosition, () =>
            {
                Destroy(gameObject);
            }));
        }
        else
            Destroy(gameObject);
    }
}

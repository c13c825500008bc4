/*
 * Moves the player one grid cell per control delta and animates the jump, then Hit works out what
 * the landing cell holds. Hit applies the object on that cell, handles the 8-crystal combo, or
 * kills the player when there is no cell. Update kills a player who drops below the death line and
 * sets AddSpeedPlayer during upward jumps above MaxYPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : AbstractManager
{
    public List<AbstactControl> controls;
    public Point myPosition;

    // Animation
    public float maxTimeAnimation;
    /// <summary>
    /// True while a jump is animating; new deltas are ignored until MovePlayer clears it.
    /// </summary>
    public bool isAnimation;
    private Vector3 oldPosition;
    private Vector3 newPosition;
    private float newTimeAnimation;
    private Vector3 oldFramePosition;

    public LayerMask layerMask;

    private HealthData playerHealth;
    private ScoreData playerScore;
    public LevelData levelData;

    public Animator animator;

    public GameObject splashScreen;


    private LevelGenerator levelGenerator;
    private DeathLine deathLine;
    private GameSettings settings;

    private CameraShake cameraShake;

    public System.Action OnSwype = () => { };

    private bool isAddSpeed;

    private AnalyticManager analytic;

    /// <summary>
    /// A combo is 8 landings in a row on crystals. IsCombo marks the jump that will be the 8th, and
    /// Hit then collects the 3x3 block.
    /// </summary>
    private const int HITS_FOR_COMBO = 8;
    public GameObject superJumpFXPrefab;
    private SoundManager sound;

    public override void OnInit()
    {
    }

    private void Start()
    {
        levelGenerator = Toolbox.GetManager<LevelGenerator>();
        deathLine = Toolbox.GetManager<DeathLine>();
        analytic = Toolbox.GetManager<AnalyticManager>();
        cameraShake = Toolbox.GetManager<CameraShake>();
        sound = Toolbox.GetManager<SoundManager>();

        levelData = Toolbox.Instance.GetBind<LevelData>();
        playerHealth = Toolbox.Instance.GetBind<HealthData>();
        playerScore = Toolbox.Instance.GetBind<ScoreData>();

        settings = Toolbox.Instance.GetSriptableObject<GameSettings>();

        playerHealth.IsDeath.OnChange += OnDeath;

        // Local position equals grid coordinates times the cell offsets: cell (2, 3) with offsets
        // 1.5 and 2 gives (3, 6).
        myPosition = settings.StartPosition;
        transform.localPosition = new Vector3(myPosition.X * settings.cellOffsetX, myPosition.Y * settings.cellOffsetY);

        foreach (var c in controls)
        {
            c.OnDelta += OnDeltaControl;
        }
    }
    private void OnDestroy()
    {
        foreach (var c in controls)
        {
            c.OnDelta -= OnDeltaControl;
        }
    }

    private void OnDeltaControl(float deltaX, float deltaY)
    {
        // Deltas are ignored after death or during a jump, and a delta of zero on both axes does
        // nothing.
        if (!playerHealth.IsDeath.Value && !isAnimation)
        {
            if (deltaX != 0 || deltaY != 0)
            {
                // Обработка 
                myPosition.X += (int)deltaX;
                myPosition.Y += (int)deltaY;

                // The first accepted move starts the level and stores its start time, which the ad
                // thresholds and the run duration depend on.
                if (!levelData.IsStarted.Value)
                {
                    levelData.StartTimeLevel = Time.time;
                    levelData.IsStarted.Value = true;
                }

                if (levelData.IsPause.Value)
                    levelData.IsPause.Value = false;

                // These checks run after myPosition has moved, so they look at the destination
                // cell.
                bool isCombo = IsCombo();
                bool isFalling = IsFalling();

                // This local hides the field. For groups 2 and 4, a move onto a missing cell is
                // not animated, and the grid position is rolled back below.
                bool isAnimation = true;
                int group = MyGroupVariable.Instance.Value;
                if (group == 2 || group == 4)
                {
                    if (isFalling)
                        isAnimation = false;
                }


                if (isAnimation)
                {
                    this.isAnimation = isAnimation;
                    oldPosition = transform.localPosition;
                    newPosition = transform.localPosition + new Vector3(deltaX * settings.cellOffsetX, deltaY * settings.cellOffsetY);
                    newTimeAnimation = Time.time + maxTimeAnimation;

                    if (isCombo)
                    {
                        animator.SetTrigger("PowerJump");
                        // A combo jump slows time to 0.75, and Hit brings it back up later.
                        Time.timeScale = 0.75f;
                    }
                    else
                        animator.SetTrigger("Jump");
                    // A one-second clip then lasts maxTimeAnimation; a value of 0.25 gives speed
                    // 4.
                    animator.speed = 1f / maxTimeAnimation;

                    StartCoroutine(MovePlayer(isCombo));
                }
                else
                {
                    this.isAnimation = false;
                    myPosition.X -= (int)deltaX;
                    myPosition.Y -= (int)deltaY;
                }
                if (isFalling)
                    sound.Play("Falling");
                analytic.Swype();
                OnSwype?.Invoke();
            }
        }
    }

    IEnumerator MovePlayer(bool isCombo)
    {
        sound.Play(isCombo ? "SuperJump" : "Jump");
        float t = 0;
        do
        {
            // t is the elapsed share of the jump: with 0.2 s in total and 0.05 s left, t = 0.75.
            // It is capped at 1 so the final frame lands exactly on target.
            t = 1 - (newTimeAnimation - Time.time) / maxTimeAnimation;

            if (t > 1f) t = 1f;

            transform.localPosition = Vector3.Lerp(oldPosition, newPosition, t);

            yield return null;
        }
        while (t < 1f);


        // The position is snapped to the target before isAnimation lets input through again.
        levelData.AddSpeedPlayer = 0;

        transform.localPosition = newPosition;
        isAnimation = false;
        

        if (isCombo)
        {
            Destroy(Instantiate(superJumpFXPrefab, transform.position, Quaternion.identity), 0.2f);
            cameraShake.ShakeSmall();
        }

        StartCoroutine(Hit());
        yield return null;
    }

    private bool IsFalling()
    {
        return levelGenerator.GetCell(myPosition.X, myPosition.Y) == null;
    }

    private bool IsCombo()
    {
        bool isCombo = false;
        CellHandler cell = levelGenerator.GetCell(myPosition.X, myPosition.Y);
        if (cell != null)
        {
            // True when the combo is already at 7 or more and the target holds a crystal, so this
            // landing will be the 8th.
            isCombo = playerScore.Combo.Value >= HITS_FOR_COMBO - 1
                        && cell.CellObject as CristalHandler != null;
        }
        return isCombo;
    }

    private void Splash()
    {
        splashScreen.SetActive(true);
        StartCoroutine(SplashRoutine());
    }

    IEnumerator SplashRoutine()
    {
        // The splash stays visible for 0.033 seconds of scaled time.
        yield return new WaitForSeconds(0.033f);
        splashScreen.SetActive(false);
    }

    internal void SetNormalAnimation()
    {
        animator.SetTrigger("Idle");
    }

    IEnumerator Hit()
    {
        CellHandler cell = levelGenerator.GetCell(myPosition.X, myPosition.Y);
        if (cell != null)
        {
            // A crystal landing extends the combo and any other landing resets it. At 8 the combo
            // resets, and every crystal in the 3x3 block around the player gives one point and one
            // soft coin.
            playerScore.Combo.Value = cell.CellObject as CristalHandler != null ? playerScore.Combo.Value + 1 : 0;
            if (playerScore.Combo.Value >= HITS_FOR_COMBO)
            {
                playerScore.Combo.Value = 0;
                List<CristalHandler> cristals = new List<CristalHandler>();
                // The loops cover one cell on each side: X = 4 covers columns 3, 4 and 5.
                for (int i = myPosition.X - 1; i < myPosition.X + 2; i++)
                {
                    for (int j = myPosition.Y - 1; j < myPosition.Y + 2; j++)
                    {
                        CellHandler currentCell = levelGenerator.GetCell(i, j);
                        if (currentCell != null)
                        {
                            CristalHandler cristal = currentCell.CellObject as CristalHandler;
                            if (cristal != null)
                            {
                                cristals.Add(cristal);
                            }
                        }
                    }
                }

                foreach (var c in cristals)
                {
                    playerScore.Score.Value++;
                    SoftCoinsVariable.Instance.Value += 1;
                    c.Collect();
                }

                Splash();
            }

            // Each type is tested with its own if. A crystal adds score and a coin, a life counts
            // toward its achievement, a trap raises the death line by one, a bomb calls
            // DestroyThis on every generator crystal, time slows the generator, and a star skips
            // the level.
            if (cell.CellObject as CristalHandler)
            {
                playerScore.Score.Value++;
                SoftCoinsVariable.Instance.Value += 1;
                cell.CellObject.Collect();
                analytic.CollectCristal();
            }

            if (cell.CellObject as LiveHandler)
            {
                playerScore.CollectedLife.Value++;
                cell.CellObject.Collect();
                AchievementHandler.SetMaxValueAchievemnt(AchievementType.CollectLife, playerScore.CollectedLife.Value);
            }

            if (cell.CellObject as TrapHandler)
            {
                playerHealth.ChageDeathPosition(1);
                cell.CellObject.Collect();
            }

            if (cell.CellObject as BombHandler)
            {
                cell.CellObject.Collect();
                levelGenerator.GetCellObjects<CristalHandler>(x => x as CristalHandler != null)
                                    .ForEach(x => x.DestroyThis());
                playerScore.CollectedBomb.Value++;
                AchievementHandler.SetMaxValueAchievemnt(AchievementType.CollectBomb, playerScore.CollectedBomb.Value);
            }
            if (cell.CellObject as TimeHandler)
            {
                cell.CellObject.Collect();
                levelGenerator.SetSlowTime();
            }
            if (cell.CellObject as StarHandler)
            {
                cell.CellObject.Collect();
                levelData.OnSkipLevel();
                playerScore.CollectedStars.Value++;
                AchievementHandler.SetMaxValueAchievemnt(AchievementType.CollectStar, playerScore.CollectedStars.Value);
            }
        }
        else
        {
            // With no cell under the player, health drops to zero, so DeathHandler sets IsDeath,
            // and the level pauses.
            playerHealth.SetDeath(DeathReason.FALL);
            levelData.IsPause.Value = true;
        }

        // After one second, timeScale rises by each frame's delta. From 0.75 this takes about 0.25
        // s of scaled time, and then it is pinned to exactly 1.
        yield return new WaitForSeconds(1f);
        while (Time.timeScale < 1f)
        {
            Time.timeScale += 1f * Time.deltaTime;
            yield return null;
        }
        Time.timeScale = 1f;
    }

    private void OnDeath(bool isDeath)
    {
        if (isDeath)
        {
            // Sends the run duration in whole seconds, the score and the revival state to
            // analytics, and raises the saved record if this score beats it.
            levelData.EndTimeLevel = Time.time;
            analytic.runDuration = (int)(levelData.EndTimeLevel - levelData.StartTimeLevel);
            analytic.SaveScore(playerScore.Score.Value);
            RecordVariable.Instance.Value = Mathf.Max(RecordVariable.Instance.Value, playerScore.Score.Value);
            analytic.GameOver(playerHealth.lastDamageType, (int)(levelData.EndTimeLevel - levelData.StartTimeLevel), playerScore.Score.Value, levelData.IsRevival.Value, levelData.CurrentLevel.Value.NumLevel);
            analytic.FirstGameOver(playerHealth.lastDamageType, (int)(levelData.EndTimeLevel - levelData.StartTimeLevel), playerScore.Score.Value, levelData.IsRevival.Value, levelData.CurrentLevel.Value.NumLevel);

            // LASER deaths play the freezing animation and sound; FALL deaths play only the
            // falling animation.
            if (playerHealth.lastDamageType == DeathReason.LASER)
            {
                animator.SetTrigger("Freezing");
                sound.Play("Freezing");
            }
            else if (playerHealth.lastDamageType == DeathReason.FALL)
            {
                animator.SetTrigger("Falling");
                
            }
        }
    }

    private void Update()
    {
        // Holds while the player is above MaxYPosition and the latest jump went upward;
        // oldPosition and newPosition keep their values between jumps.
        isAddSpeed = transform.position.y > settings.MaxYPosition && (newPosition.y - oldPosition.y) > 0;

        if (!isAnimation)
        {
            // Outside a jump, a living player in a started, unpaused level who is under 0.3 units
            // above the death line dies by LASER, and the level pauses.
            if (!playerHealth.IsDeath.Value && levelData.IsStarted.Value && !levelData.IsPause.Value &&
                transform.position.y < deathLine.transform.position.y + 0.3f)
            {
                playerHealth.SetDeath(DeathReason.LASER);
                levelData.IsPause.Value = true;
            }
        }
        else
        {
            if (isAddSpeed)
            {
                // The extra speed is the negated sum of level speed and jump speed: speed 2 with a
                // 1.5-unit jump over 0.25 s gives -(2 + 6) = -8.
                float yDelta = (newPosition.y - oldPosition.y);
                oldFramePosition = transform.position;
                levelData.AddSpeedPlayer = -(levelData.CurrentLevel.Value.Speed + yDelta / maxTimeAnimation);
            }
            else
            {
                levelData.AddSpeedPlayer = 0f;
            }
        }
    }
}

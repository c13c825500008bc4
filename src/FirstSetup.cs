/*
 * On the first run, tracked by the saved FirstSetup flag, buys and selects the Ball skin and turns
 * sound and vibration on; every init also sets the target frame rate to 60.
 */
using UnityEngine;

public class FirstSetup : AbstractManager
{
    GameSettings settings;

    public override void OnInit()
    {
        if (!SaveSystem.Get<bool>("FirstSetup")) {
            SaveSystem.Set<bool>("FirstSetup", true);

                SkinsAsset.BuySkin("Ball");
                CurrentSkinVariable.Instance.Value = "Ball";

                // Изначально Звук и Вибро включаем
                SoundVariable.Instance.Value = true;
                VibroVariable.Instance.Value = true;
        }


        Application.targetFrameRate = 60;
    }

    private void Awake()
    {
        settings = Toolbox.Instance.GetSriptableObject<GameSettings>();

        // Only a true setting is written, so false leaves any stored cheat value unchanged.
        if (settings.isCheat)
            BaseSingltone<CheatVariable>.Instance.Value = settings.isCheat;

    }
}

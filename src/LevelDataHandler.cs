/*
 * Recomputes IsRevival whenever MaxPlayerDistance or IsContinue changes. For example, distance 11
 * with no continue gives true, and any continue makes it false.
 */
using UnityEngine;

public class LevelDataHandler
{
    public LevelData levelData;

    public LevelDataHandler()
    {
        levelData = Toolbox.Instance.GetBind<LevelData>();
        levelData.MaxPlayerDistance.OnChange += (int value) => 
        {
            levelData.IsRevival.Value = levelData.MaxPlayerDistance.Value > 10
                                            && !levelData.IsContinue.Value;
        };
        levelData.IsContinue.OnChange += (value) => 
        {
            levelData.IsRevival.Value = levelData.MaxPlayerDistance.Value > 10 
                                            && !levelData.IsContinue.Value;
        
        };
    }
}

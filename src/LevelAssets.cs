using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Levels", menuName = "Game/Levels")]
public class LevelAssets : ScriptableObject
{
    public List<LevelSettings> levels;

    private void OnEnable()
    {
        //make sure to set proper level number, if they jump ahead or delete a filler one
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].NumLevel = i;
        }
    }
    public LevelSettings GetLevel(int num)
    {
        return levels.FirstOrDefault(x => x.NumLevel == num);
    }
    public LevelSettings NextLevel(LevelSettings currentLevel)
    {
        LevelSettings  nextLevel = null;
        if (currentLevel != null)
        {
            int num = currentLevel.NumLevel + 1;
            nextLevel = GetLevel(num);
        }

        return nextLevel;
    }
}

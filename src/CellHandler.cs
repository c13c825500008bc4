/*
 * One grid cell: keeps its grid position, swaps its ground tile whenever the current level
 * changes, and passes Collect on to its content object, if any.
 */
using UnityEngine;

public class CellHandler : MonoBehaviour {

    public Point position;
    public SpriteRenderer backgroundSprite;
    public AbstractCell CellObject;

    private LevelData levelData;

    public void Awake() {
        levelData = Toolbox.Instance.GetBind<LevelData>();
        levelData.CurrentLevel.OnChange += ChangeTile;
    }

    private void OnDestroy() {
        levelData.CurrentLevel.OnChange -= ChangeTile;
    }

    void ChangeTile(LevelSettings level) {
        backgroundSprite.sprite = level.GroundTileImage;
    }

    public void Collect() {
        CellObject?.Collect();
    }

    /// <summary>
    /// Removes only the content object; the cell itself stays.
    /// </summary>
    public void Destroy() {
        if(CellObject != null) {
            Destroy(CellObject.gameObject);
        }
    }

}

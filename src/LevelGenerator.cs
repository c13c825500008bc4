/*
 * Builds the scrolling play field row by row: LineGenerator gives a 0/1 mask per row, RenderLine
 * turns it into prefabs under mapRoot, and Update scrolls mapRoot down and destroys rows that fall
 * below MinYFieldPosition. Nothing happens until LevelData reports a current level. lines and
 * objectsLines hold one entry per live row, in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LevelGenerator : AbstractManager
{
    public Transform mapRoot;
	public int maxWidth;
	public int maxHeight;

	public List<int[]> lines;
    public List<List<GameObject>> objectsLines;

    public LineGenerator generator;

    private LevelAssets levels;
	public LevelSettings currentLevel;

    /// <summary>
    /// Counts every row ever made; it serves as the row's grid Y and local height, so it keeps
    /// growing after old rows are removed.
    /// </summary>
    private int lineCounter = 0;

    private LevelData levelData;

    public float slowTime;
    public float slowSpeed;
    private float newSlowTime;
    public bool isSlowTime = false;

    private GameSettings settings;

    public float startPosition;

    #region AbstractManager
    public override void OnInit() { 
    }

    #endregion

    void Start()
    {
        levelData = Toolbox.Instance.GetBind<LevelData>();
        levels = Toolbox.Instance.GetSriptableObject<LevelAssets>();
        settings = Toolbox.Instance.GetSriptableObject<GameSettings>();

        generator = new LineGenerator(maxWidth);
        levelData.CurrentLevel.OnChange += level => currentLevel = level;
        lines = new List<int[]>();
        objectsLines = new List<List<GameObject>>();

        mapRoot.transform.position += new Vector3(0, startPosition);

    }

    void CreateLine() {
        int[] line = generator.GetNewLine(currentLevel.MinWidth, currentLevel.MaxWidth);
        lines.Add(line);
        RenderLine(line);
        lineCounter++;
        if (lines.Count > maxHeight) {
            lines.RemoveAt(0);
        }
    }

    private void RenderLine(int[] line) {
        GameObject defObj = currentLevel.Items.GetDefault().Prefab;
        GameObject emptyObj = currentLevel.Items.GetEmpty().Prefab;

        var parentCells = new List<GameObject>();

        for (int i = 0; i < line.Length; i++) {

            GameObject currObj = defObj;
            
            if(line[i] == 0) {
                currObj = emptyObj;
            } else {
                // The first row uses the default prefab in every filled cell; later rows draw a
                // weighted random item for each filled cell.
                currObj = lineCounter > 0 ? currentLevel.Items.GetRandom().Prefab : currObj;
            }

            GameObject obj = Instantiate(currObj, mapRoot);
            // E.g. cellOffsetX 1.2 and cellOffsetY 1 put cell 3 of row 5 at local (3.6, 5).
            obj.transform.localPosition = new Vector3(i * settings.cellOffsetX, lineCounter * settings.cellOffsetY);
            if (obj.GetComponent<CellHandler>())
                obj.GetComponent<CellHandler>().position = new Point(i, lineCounter);
            parentCells.Add(obj);
        }

        // Cooldowns tick once per row, after all its cells are drawn.
        currentLevel.Items.UpdateNoGenerationLineCount();

        objectsLines.Add(parentCells);
    }

    public CellHandler GetCell(int x, int y) {
        // Linear search over every live cell; returns null when no CellHandler has that position.
        return objectsLines.SelectMany(line => line).Select(cell => cell.GetComponent<CellHandler>()).Where(cell => cell != null).Where(cell => cell.position.X == x && cell.position.Y == y).FirstOrDefault();
    }
    public List<T> GetCellObjects<T>(System.Func<AbstractCell, bool> predicate) where T : AbstractCell {
        // The predicate also sees null CellObject values, and matches that are not T become null
        // entries.
        return objectsLines.SelectMany(line => line).Select(cell => cell.GetComponent<CellHandler>()).Where(cell => cell != null).Select(cell => cell.CellObject).Where(predicate).Select(obj => obj as T).ToList();
    }

    public void SetSlowTime() {
        isSlowTime = true;
        newSlowTime = Time.time + slowTime;
    }

	private void Update()
	{

        if(currentLevel != null) {
            // At most one row is added per frame until maxHeight rows exist.
            if (lines.Count < maxHeight)
            {
                CreateLine();
            }

            // Walks backwards so RemoveAt at i does not shift rows still to be checked; each row's
            // first cell stands for the row's height.
            for (int i = objectsLines.Count - 1; i >= 0; i--) {
                var list = objectsLines[i];
                GameObject checker = list.Count > 0 ? list[0] : null;
                if (checker != null && checker.transform.position.y < settings.MinYFieldPosition) {
                    foreach (var obj in list) {
                        if (obj != null) {
                            Destroy(obj.gameObject);
                        }
                    }

                    lines.RemoveAt(i);
                    objectsLines.RemoveAt(i);
                }
            } // for

            // Смещаем игровое поле
            if ( levelData.IsStarted.Value && ! levelData.IsPause.Value) {
                // E.g. level Speed 2 and AddSpeedPlayer 0.5 move the field down by 1.5 units per
                // second.
                float speed = -currentLevel.Speed + levelData.AddSpeedPlayer;
                if (isSlowTime) {
                    speed = -slowSpeed;
                    // The frame that ends slow time still uses slowSpeed.
                    if(Time.time > newSlowTime) {
                        isSlowTime = false;
                    }
                }

                mapRoot.localPosition += new Vector3(0, speed * Time.deltaTime);
            }
        }

	}
}

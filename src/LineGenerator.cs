/*
 * Produces one row mask at a time, with 1 for filled cells, around a path column pointX that
 * wanders left and right. The first row holds only the middle column; the second adds the cell to
 * its left and moves there. Later rows add random width changes, sideways steps, edge-to-edge
 * diagonal runs and holes. All state lives in the instance, so each call depends on the rows
 * before it.
 */
using UnityEngine;
using System.Linq;
using System;

[Serializable]
public class LineGenerator {

    private int width;
    private bool initLine;
    private int[] lastLine;
    private int pointX = 0;
    private int widhtCurve = 0;
    private int stepByShift = 0;
    private bool isLeftDiagonal = false;
    private bool isRightDiagonal = false;
    private int diagonalCounter = 0;

    private bool isHole = false;
    private int holeHeight = 0;
    private int maxHoleHight = 0;
    private int xHoleLeft;
    private int xHoleRight;

    private int currentLineWidht;

    private int countLines;

    public LineGenerator(int width) {
        this.width = width;
        initLine = false;
        currentLineWidht = 1;
    }

    public int[] GetNewLine(int minWidth, int maxWidth) {

        int[] line = new int[width];

        // countLines < 1 holds only for the first row, which takes the init branch, so later rows
        // are easy only for easy players.
        var isEasy = PlayerExpHandle.IsEasyPlayer() || countLines < 1;

        if (initLine && countLines > 1) {
            var px = this.pointX;
            // One row in five re-rolls the width between minWidth and maxWidth inclusive.
            currentLineWidht = UnityEngine.Random.Range(0, 5) == 0 ? UnityEngine.Random.Range(minWidth, maxWidth + 1) : currentLineWidht;
            if(currentLineWidht > width) {
                currentLineWidht = width;
            }

            if (isEasy) {
                currentLineWidht = 1;
            }

            // Holes are rolled only outside a hole and for non-easy players, with a 1 in 10 chance
            // and a height of 2 or 3. Otherwise, at either edge, a diagonal run across the field
            // may start with a 1 in 3 chance.
            if (!isHole && !isEasy) {
                isHole = UnityEngine.Random.Range(0, 10) == 0;
                holeHeight = UnityEngine.Random.Range(2, 4);
                maxHoleHight = holeHeight;
            } else if (!isLeftDiagonal && !isRightDiagonal) {

                if (pointX == 0) {
                    isRightDiagonal = UnityEngine.Random.Range(0, 3) == 0;
                }
                if (pointX == width-1) {
                    isLeftDiagonal = UnityEngine.Random.Range(0, 3) == 0;
                }
                
                if (isRightDiagonal || isLeftDiagonal) {
                    diagonalCounter = width + 1;
                }

            }
            
            var shift = UnityEngine.Random.Range(-1, 2);

            if (stepByShift != 0) {
                shift = 0;
            }

            stepByShift++;
            // Sideways steps are allowed on every second row, or on every fifth row for an easy
            // player.
            if(stepByShift == (isEasy ? 5 : 2)) {
                stepByShift = 0;
            }

            if (isLeftDiagonal) {
                shift = -1;
                diagonalCounter -= 1;
            } else if (isRightDiagonal) {
                shift = 1;
                diagonalCounter -= 1;
            }

            if(diagonalCounter <= 0) {
                isRightDiagonal = false;
                isLeftDiagonal = false;
            } else if(widhtCurve > 0) {
                shift = 0;
            }

            // Keeps the old column filled so a sideways step stays joined to the previous row.
            if (px + shift != px && !isHole)
            {
                line[px] = 1;
            }

            if (!isHole) {

                var numbers = Enumerable.Range(0, currentLineWidht);
                if ((px + 1) >= currentLineWidht) {
                    numbers = numbers.Reverse();
                }

                numbers.ToList().ForEach(x => {
                    // Fills currentLineWidht cells centred on the new column; e.g. width 3, px 4
                    // and shift 1 fill columns 4, 5 and 6, and AddPoint clamps any cell that falls
                    // off an edge.
                    AddPoint(ref line, px + shift + x - (currentLineWidht / 2));
                });

            }

            // If the step would leave the grid, pointX stays unchanged.
            if (shift + px >= 0 && shift + px < width)
            {
                if (!isHole) {
                    this.pointX = px + shift;
                    holeHeight += 1;

                    if(widhtCurve > 1) {
                        widhtCurve = 0;
                    }

                    line[pointX] = 1;
                } else {
                    this.pointX = px;
                }
            }

            if (isHole) {
                xHoleLeft = pointX - 1;
                xHoleRight = pointX + 1;
                if (xHoleLeft < 0) {
                    xHoleLeft = 0;
                }
                if(xHoleRight >= width) {
                    xHoleRight = width - 1;
                }

                line[xHoleLeft] = 1;
                line[xHoleRight] = 1;

                // With holeHeight 2 the hole spans three rows: a solid row of three cells, then a
                // row with only the two side cells and the path column empty, then another solid
                // row, after which isHole clears.
                if (holeHeight <= 0 || holeHeight == maxHoleHight) {
                    for (int i = xHoleLeft; i < xHoleRight; i++) {
                        line[i] = 1;
                    }
                }

                holeHeight -= 1;
                if (holeHeight < 0) {
                    isHole = false;
                }
            }

        } else if(!initLine) {
            var widthLocal = width / 2;
            this.pointX = widthLocal;
            line[widthLocal] = 1;
            initLine = true;
        } else {
            line[pointX] = 1;
            line[pointX-1] = 1;
            pointX -= 1;
        }
        this.lastLine = line;
        countLines++;
        return line;
    }

    void AddPoint(ref int[] line, int position) {
        var newPos = position;
        if(position < 0) {
            newPos = 0;
        }
        if(position >= line.Length) {
            newPos = line.Length - 1;
        }

        line[newPos] = 1;
    }
}

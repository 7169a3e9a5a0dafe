/*
 * Turns mouse clicks into tile swaps on the six-by-six board and scores the result. Update picks
 * two tiles, and once all 36 tiles report being in the grid it freezes their physics and lets
 * ChangeElementsPosition slide them into each other's places. CheckGrid then rebuilds row and
 * column tables from each tile's ElementLocation, finds runs of three to five equal names, sends
 * them to Combat.ElementalAttack and destroys the matched tiles. RefillColumns tops every column
 * back up to six. canSwap blocks new swaps while one is under way, and swap makes Update drive the
 * slide each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private Camera raycam;
    [SerializeField]
    private GameObject currentClick, lastClick;
    [SerializeField]
    private Transform elements;

    /// <summary>
    /// Placeholder for cells that no tile reported, so the object tables hold no null entries.
    /// </summary>
    GameObject empty;
    Vector3 current, last;
    bool swap;

    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private ElementGenerator eleGenerator;

    /// <summary>
    /// rows[r][c] and columns[c][r] hold the same tile name as a number, with 9 for an empty cell;
    /// the Trans tables hold the tiles themselves.
    /// </summary>
    List<List<int>> rows = new List<List<int>>();
    List<List<int>> columns = new List<List<int>>();
    List<List<GameObject>> rowsTrans = new List<List<GameObject>>();
    List<List<GameObject>> columnsTrans = new List<List<GameObject>>();
    Combat combat;

    /// <summary>
    /// False from the moment a swap starts until CheckGrid finishes with it or RefillColumns has
    /// started the refill.
    /// </summary>
    bool canSwap = true;

    void Awake()
    {
        empty = new GameObject();
        combat = FindObjectOfType<Combat>();
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = raycam.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction makes the raycast report the collider under the cursor, limited to
            // mask.
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 15, mask);

            if (hit)
            {
                if (currentClick == null && canSwap)
                {
                    currentClick = hit.collider.gameObject;
                }
                else if (canSwap)
                {
                    // A second click moves the earlier pick to lastClick, so the pair is the two
                    // latest accepted clicks.
                    lastClick = currentClick;
                    currentClick = hit.collider.gameObject;
                }

                // Only two different tiles whose centres are at most 2 units apart can swap.
                if(currentClick != lastClick && lastClick != null && canSwap && Vector3.Distance(currentClick.transform.position, lastClick.transform.position) <= 2)
                {
                    // Swapping waits until at least 36 tiles exist and 36 of them have entered the
                    // grid.
                    if(elements.childCount >= 36)
                    {
                        int count = 0;
                        foreach (Transform child in elements)
                        {
                            if (child.GetComponent<ElementLocation>().inGridTrue) count++;

                            if (count >= 36)
                            {
                                current = currentClick.transform.position;
                                last = lastClick.transform.position;
                                canSwap = false;

                                // Every tile turns kinematic so gravity cannot move the pair or
                                // their neighbours during the slide.
                                foreach (Transform element in elements) element.GetComponent<Rigidbody2D>().isKinematic = true;

                                swap = true;
                            }
                        }
                    }
                }
            }
        }

        // Runs once per frame until both tiles arrive.
        if (swap) ChangeElementsPosition();

        // Outside a swap, the board is rescanned every frame once 36 tiles are in the grid, which
        // also catches runs formed by falling tiles. CheckGrid runs for each child reached after
        // the count hits 36, so once per frame when there are exactly 36 tiles.
        if (canSwap && elements.childCount >= 36)
        {
            int count = 0;
            foreach (Transform child in elements)
            {
                if (child.GetComponent<ElementLocation>().inGridTrue) count++;

                if (count >= 36)
                {
                    CheckGrid();
                }
            }
        }
    }

    void ChangeElementsPosition()
    {
        // Both tiles move at 4 units per second toward each other's start, so a 1-unit swap takes
        // a quarter second.
        currentClick.transform.position = Vector3.MoveTowards(currentClick.transform.position, last, Time.deltaTime * 4);
        lastClick.transform.position = Vector3.MoveTowards(lastClick.transform.position, current, Time.deltaTime * 4);

        if (Vector3.Distance(currentClick.transform.position, last) < 0.001f && Vector3.Distance(lastClick.transform.position, current) < 0.001f)
        {
            // A swap that forms no run is not undone; the tiles keep their new places.
            CheckGrid();
            lastClick = null;
            currentClick = null;
            swap = false;
        }
    }

    void CheckGrid()
    {
        // killRow and killColumn are set only at a run's third tile, which every longer run passes
        // through first.
        bool killRow = false;
        bool killColumn = false;

        // The tables are built afresh on every call, so they hold this board alone and never grow.
        rows.Clear();
        columns.Clear();
        rowsTrans.Clear();
        columnsTrans.Clear();
        // Every cell starts as 9 with the empty placeholder; 9 matches no tile name, since names
        // run from 1 to 6.
        for (int i = 0; i < 6; i++)
        {
            List<int> rowA = new List<int>();
            List<int> columnA = new List<int>();

            for (int x = 0; x < 6; x++)
            {
                rowA.Add(9);
            }
            for (int y = 0; y < 6; y++)
            {
                columnA.Add(9);
            }

            rows.Add(rowA);
            columns.Add(columnA);

            List<GameObject> rowGOA = new List<GameObject>();
            List<GameObject> columnGOA = new List<GameObject>();

            for (int z = 0; z < 6; z++)
            {
                rowGOA.Add(empty);
            }
            for (int k = 0; k < 6; k++)
            {
                columnGOA.Add(empty);
            }

            rowsTrans.Add(rowGOA);
            columnsTrans.Add(columnGOA);
        }

        foreach (Transform child in elements)
        {
            // ElementLocation numbers rows and columns from 1, so one is subtracted to get the
            // table index.
            int tmpRow = child.GetComponent<ElementLocation>().row - 1;
            int tmpColumn = child.GetComponent<ElementLocation>().column - 1;

            if (tmpRow < 0) tmpRow = 6;
            if (tmpColumn < 0) tmpColumn = 6;

            List<int> rowList = rows[tmpRow];
            List<int> columnList = columns[tmpColumn];
            List<GameObject> rowGOList = rowsTrans[tmpRow];
            List<GameObject> columnGOList = columnsTrans[tmpColumn];
            // The tile's name is its element number from ElementGenerator, so equal numbers mean
            // equal elements.
            int tmp = System.Convert.ToInt32(child.gameObject.name);
            rowList[tmpColumn] = tmp;
            columnList[tmpRow] = tmp;
            rowGOList[tmpColumn] = child.gameObject;
            columnGOList[tmpRow] = child.gameObject;
            rows[tmpRow] = rowList;
            columns[tmpColumn] = columnList;
            rowsTrans[tmpRow] = rowGOList;
            columnsTrans[tmpColumn] = columnGOList;
        }

        List<GameObject> rowListGO = new List<GameObject>();
        List<GameObject> columnListGO = new List<GameObject>();

        for (int i = 0; i < 6; i++)
        {
            bool runFound = false;

            List<int> newRow = rows[i];
            List<GameObject> newRowGO = rowsTrans[i];
            List<GameObject> checkRow = new List<GameObject>();
            checkRow.Clear();
            int found = 0;
            int lastValue = 0;
            int count = 0;
            int value = 0;
            string elementName = string.Empty;

            // Trace for row 2 2 2 5 5 1: found climbs 1, 2, 3 over the first three cells and the
            // three 2 tiles go to rowListGO. The first 5 resets found to 1, the second 5 brings it
            // to 2, and the 1 resets it again.
            for (int x = 0; x < 6; x++)
            {
                
                // lastValue is 0 only before the first cell, because names and the 9 filler are
                // never 0, so the first cell compares equal to itself.
                if (lastValue == 0) lastValue = newRow[x];

                if (x <= 5) value = newRow[x];
                else value = lastValue;

                if (lastValue == value)
                {
                    if (x <= 5)
                    {
                        checkRow.Add(newRowGO[x]);
                        // checkRow is cleared whenever found is 1, so when the second equal cell
                        // comes, the first one is added back beside it.
                        if (found == 1)
                        {
                            checkRow.Add(newRowGO[x - 1]);
                        }
                    }
                    found++;

                }
                else found = 1;

                // At found 4 or 5, checkRow holds only the new cell because it was emptied at 3,
                // so each extra tile of a long run is added once.
                if (found == 3)
                {
                    foreach (GameObject it in checkRow)
                    {
                        rowListGO.Add(it);
                        elementName = it.name;
                    }
                    checkRow.Clear();
                    killRow = true;
                    runFound = true;
                    count = 3;
                }
                else if (found == 4)
                {
                    foreach (GameObject it in checkRow)
                    {
                        rowListGO.Add(it);
                        elementName = it.name;
                    }
                    checkRow.Clear();
                    runFound = true;
                    count = 4;
                }
                else if (found == 5)
                {
                    foreach (GameObject it in checkRow)
                    {
                        rowListGO.Add(it);
                        elementName = it.name;
                    }
                    checkRow.Clear();
                    runFound = true;
                    count = 5;
                }

                if(found == 1) checkRow.Clear();

                lastValue = value;
            }   

            // One attack per row: if a row holds two runs, such as 1 1 1 4 4 4, both are
            // destroyed, but only the later run's element and length reach ElementalAttack.
            if (runFound)
            {
                combat.ElementalAttack(combat.CheckElement(elementName), count);
            }

            runFound = false;

            // The column pass repeats the row scan on columns[i] and collects into columnListGO.
            List<int> newColum = columns[i];
            List<GameObject> newColumnGO = columnsTrans[i];
            List<GameObject> checkColum = new List<GameObject>();
            checkColum.Clear();
            found = 0;
            lastValue = 0;
            value = 0;
            count = 0;

            for (int y = 0; y < 6; y++)
            {

                if (lastValue == 0) lastValue = newColum[y];

                if (y <= 5) value = newColum[y];
                else value = lastValue;

                if (lastValue == value)
                {
                    if (y <= 5)
                    {
                        checkColum.Add(newColumnGO[y]);
                        if (found == 1)
                        {
                            checkColum.Add(newColumnGO[y - 1]);
                        }
                    }
                    found++;
                }
                else found = 1;

                if (found == 3)
                {
                    foreach (GameObject it in checkColum)
                    {
                        columnListGO.Add(it);
                        elementName = it.name;
                        runFound = true;
                    }
                    checkColum.Clear();
                    killColumn = true;
                    count = 3;
                }
                else if (found == 4)
                {
                    foreach (GameObject it in checkColum)
                    {
                        columnListGO.Add(it);
                        elementName = it.name;
                        runFound = true;
                    }
                    checkColum.Clear();
                    count = 4;
                }
                else if (found == 5)
                {
                    foreach (GameObject it in checkColum)
                    {
                        columnListGO.Add(it);
                        elementName = it.name;
                        runFound = true;
                    }
                    checkColum.Clear();
                    count = 5;
                }

                if (found == 1) checkColum.Clear();

                lastValue = value;
            }

            if (runFound)
            {


                combat.ElementalAttack(combat.CheckElement(elementName), count);
            }
        }

        // A match releases every tile back to physics so the tiles above the gaps fall, then
        // destroys the matched ones; Destroy takes effect at the end of the frame.
        if (killRow && rowListGO.Count != 0)
        {

            foreach (Transform child in elements) child.GetComponent<Rigidbody2D>().isKinematic = false;

            foreach (GameObject it in rowListGO) Destroy(it);
            rowListGO.Clear();
        }

        if (killColumn && columnListGO.Count != 0)
        {
            foreach (Transform child in elements) child.GetComponent<Rigidbody2D>().isKinematic = false;

            foreach (GameObject it in columnListGO) Destroy(it);
            columnListGO.Clear();
        }

        // If nothing matched, or the match ended the fight and hid the board, swapping is allowed
        // again right away; otherwise RefillColumns allows it after the refill starts.
        if ((killRow || killColumn) && gameObject.activeInHierarchy)
        {
            StartCoroutine(RefillColumns());
        }
        else canSwap = true;
    }

    /// <summary>
    /// The board hides when a fight ends, maybe mid-swap; the next fight starts with no swap under
    /// way and no tile clicked.
    /// </summary>
    void OnDisable()
    {
        canSwap = true;
        swap = false;
        currentClick = null;
        lastClick = null;
    }

    IEnumerator RefillColumns()
    {
        // The wait lets the destroyed tiles leave elements before the columns are counted.
        yield return new WaitForSeconds(0.01f);
        List<List<GameObject>> columnCount = new List<List<GameObject>>();

        for (int i = 0; i < 6; i++)
        {
            List<GameObject> emptyList = new List<GameObject>();
            columnCount.Add(emptyList);
        }

        // Tiles are grouped into the six lists by their 1-based column number.
        foreach (Transform trans in elements)
        {
            int columnIndex = trans.GetComponent<ElementLocation>().column - 1;
            columnCount[columnIndex].Add(trans.gameObject);
        }

        int count = 0;
        int howMany = 6;
        foreach (List<GameObject> col in columnCount)
        {
            howMany = 6;

            // A column holding 4 tiles gets 6 - 4 = 2 new ones from its spawner.
            foreach (GameObject g in col)
            {
                howMany--;
            }

            // These refill coroutines run on this component, not on ElementGenerator.
            StartCoroutine(eleGenerator.GenerateElements(eleGenerator.columnSpawners[count].position, howMany));
            count++;
        }

        // Swapping reopens as soon as the drops have started; Update still waits for 36 tiles in
        // the grid before a swap can begin.
        canSwap = true;
    }
}

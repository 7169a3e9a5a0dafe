/*
 * Tracks a tile's cell from the triggers it enters: under a parent named C or R once digits are
 * stripped, the trigger's own name gives the 1-based column or row; under Grid it marks the tile
 * as in the grid.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ElementLocation : MonoBehaviour
{
    public int row;
    public int column;
    public bool inGridTrue;

    void OnTriggerEnter2D(Collider2D col)
    {
        string parentName = Regex.Replace(col.transform.parent.name, "[0-9]", string.Empty);

        if (parentName == "C")
        {
            column = System.Convert.ToInt32(col.gameObject.name);
        }
        else if (parentName == "R")
        {
            row = System.Convert.ToInt32(col.gameObject.name);
        }
        else if (parentName == "Grid")
        {
            inGridTrue = true;
        }
    }
}

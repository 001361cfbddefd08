using System.Collections;
using UnityEngine;

/// <summary>
/// The tank table: one Hashtable a tank, in SelectTank's order, its values as strings under the column names
/// of the table's first line (Resources/tanks.txt, comma separated).
/// </summary>
public class excel : MonoBehaviour
{
    public ArrayList paramList = new ArrayList();

    private void Awake()
    {
        string[] lines = ((TextAsset)Resources.Load("tanks")).text.Trim().Split('\n');
        string[] columns = lines[0].Trim().Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Trim().Split(',');
            Hashtable row = new Hashtable();
            for (int j = 0; j < columns.Length; j++)
            {
                row[columns[j]] = values[j];
            }
            paramList.Add(row);
        }
    }
}

/*
 * Plain holder of a player's name, group number and ngui object, with no behavior.
 */
using UnityEngine;

public class PlayerClass
{
    public GameObject ngui;
    public int group;
    public string playerName;
}

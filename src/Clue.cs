/*
 * Clue record: itemIndex links it to an item, index is its click order, and the two sprite names
 * show it as not found or found.
 */
using UnityEngine;

[System.Serializable]
public class Clue
{
    public int itemIndex;
    public string deactivedSpName;
    public string activedSpName;
    public int index;
}

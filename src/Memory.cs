/*
 * Memory record: a background texture name and text pieces shown one per tap.
 */
using UnityEngine;

[System.Serializable]
public class Memory
{
    public string name;
    public string bg;
    [SerializeField]
    public string[] textPieces;
}

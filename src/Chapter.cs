/*
 * Serializable chapter record whose index arrays point into the DataCenter arrays of items, clues
 * and memories.
 */
using UnityEngine;

[System.Serializable]
public class Chapter {
    public int[] itemsIndice;                       //当前章节下的所有物品
    public int[] cluesIndice;                       //当前章节下的所有线索
    /// <summary>
    /// Click-order number of the final clue; InferenceUI ends the puzzle when this clue is clicked
    /// in turn.
    /// </summary>
    public int validClueCount;
    public int[] femaleMemoriesIndice;              //当前章节下的女主记忆序列
    public int[] maleMemoriesIndice;                //当前章节下的男主记忆序列
    /// <summary>
    /// Texture name that MemoryUI draws onto the picture at the end of the woman's recall.
    /// </summary>
    public string picture;

    public void DebugLog()
    {
    }
}

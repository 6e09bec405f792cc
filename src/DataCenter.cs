/*
 * Asset holding all game data, loaded from Resources by SceneLogic and indexed through the Chapter
 * arrays.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Bixian/DataCenter")]
public class DataCenter : ScriptableObject
{
    public Item[] items;
    public Clue[] clues;
    public Memory[] memories;
    public Chapter[] chapters;
}

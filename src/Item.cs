/*
 * Serializable item record with names, picture names, description text, positions and a sound
 * name.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
    public string name;
    public string desc;
    [SerializeField]
    public Vector3 position;
    public string pic_name_init;
    public string pic_name_clicked;
    [SerializeField]
    public Vector3 desc_position;
    public string sfx;
}

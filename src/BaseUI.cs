/*
 * Unity component whose Init method does nothing when called.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour {
    public void Init()
    {
    }
}

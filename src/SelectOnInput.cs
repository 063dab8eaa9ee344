/*
 * Holds the object MainMenuScript assigns, which is the Continue button when a save exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectOnInput : MonoBehaviour
{
    public GameObject selectedObject;
}

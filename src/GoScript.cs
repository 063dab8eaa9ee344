using UnityEngine;

/// <summary>
/// Скрипт с ссылкой на объект.
/// </summary>
public class GoScript : MonoBehaviour
{
    // Объект
    public GameObject go;
}

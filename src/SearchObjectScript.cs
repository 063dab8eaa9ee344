using UnityEngine;

/// <summary>
/// Общий скрипт для исследуемых объектов.
/// </summary>
public class SearchObjectScript : MonoBehaviour
{
    // Сообщает, что объект исследован
    public bool Searched;
}

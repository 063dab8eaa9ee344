using UnityEngine;

/// <summary>
/// Общий скрипт животного.
/// </summary>
public class AnimalScript : MonoBehaviour
{
    // Имя животного
    public int Name;

    // Номер квеста указанного животного
    public int QuestNum;
}

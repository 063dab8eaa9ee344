using UnityEngine;

/// <summary>
/// Скрипт квестового животного.
/// </summary>
public class AnimalQuestScript : MonoBehaviour
{

}

using UnityEngine;

/// <summary>
/// Скрипт объектов, издающих звук.
/// </summary>
public class SoundScript : MonoBehaviour
{
    // Звучание
    public float Sound;
}

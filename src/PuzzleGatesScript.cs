using UnityEngine;

/// <summary>
/// Скрипт Ворот головоломки с колоннами и их состояния.
/// </summary>
public class PuzzleGatesScript : MonoBehaviour
{
    // Массив колонн
    public GameObject[] Pillars;

    // Открытые ворота
    [HideInInspector]
    public bool Open;

    // Проверить, правильно ли расставлены колонны
    public bool CheckPillars()
    {
        // По порядку должны идти колонны 2, 3, 1, 4
        if ((Pillars[0].GetComponent<PillarScript>().Position == 2) &&
            (Pillars[1].GetComponent<PillarScript>().Position == 3) &&
            (Pillars[2].GetComponent<PillarScript>().Position == 1) &&
            (Pillars[3].GetComponent<PillarScript>().Position == 4))
        {
            // The order by index is 2,3,1,4; needs at least four pillars.
            Controller.PuzzlePillar = true;
            Open = true;
            GetComponent<AudioSource>().Play();
            // Expects a child named Gates with an Open trigger.
            transform.Find("Gates").GetComponent<Animator>().SetTrigger("Open");
            // Repeat calls after solving play the sound and trigger again.
            return true;
        }

        return false;
    }
    
}

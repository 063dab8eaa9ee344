using UnityEngine;
using System.Collections;

public class AnimalPinguinScript : MonoBehaviour
{
    // Компонент анимации
    private Animator animator;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом анимации
        animator = GetComponent<Animator>();

        // Проверить является ли животное игроком
        if (gameObject.CompareTag("Player"))
        {
            // The player's penguin starts its idle loop at once and never enters playback mode
            // here.
            StartCoroutine(UpdateAnim());
        }
        else
        {
            // Other penguins wait in playback mode until they become visible.
            animator.StartPlayback();
        }
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится видимым
    private void OnBecameVisible()
    {
        // Продолжить управлять компонентом анимации
        animator.enabled = true;
        animator.StopPlayback();

        // Runs for the player too, so a player penguin that was already looping gets a second loop
        // until it is next hidden.
        StartCoroutine(UpdateAnim());
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится невидимым
    private void OnBecameInvisible()
    {
        // Временно прекратить управлять компонентом анимации
        animator.StartPlayback();

        StopAllCoroutines();
        animator.enabled = false;
    }


    // Действия игрока случайным образом каждые пять секунд
    private IEnumerator UpdateAnim()
    {
        while (true)
        {
            // Действие "Idle"
            int a = Random.Range(0, 3);

            // Range(0, 3) gives 0..2, so Idle1 fires on about one roll in three.
            if (a == 2)
            {
                animator.SetTrigger("Idle1");
            }

            yield return new WaitForSeconds(5.0f);
        }
    }
    
}

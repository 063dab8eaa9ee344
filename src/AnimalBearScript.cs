using UnityEngine;
using System.Collections;

public class AnimalBearScript : MonoBehaviour
{
    // Компонент анимации
    private Animator animator;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом анимации
        animator = GetComponent<Animator>();
        // The animator starts in playback mode so nothing animates until the bear is first seen.
        animator.StartPlayback();
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится видимым
    private void OnBecameVisible()
    {
        // Продолжить управлять компонентом анимации
        animator.enabled = true;
        animator.StopPlayback();
        // A new loop starts on every visible event; OnBecameInvisible stops all of them, so only
        // one runs at a time.
        StartCoroutine(UpdateAnim());
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится невидимым
    private void OnBecameInvisible()
    {
        // Временно прекратить управлять компонентом анимации
        animator.StartPlayback();
        // Stops the idle loop before the animator is disabled, so no trigger is set on a disabled
        // animator.
        StopAllCoroutines();
        animator.enabled = false;
    }

    // Действия медведя случайным образом каждые пять секунд
    private IEnumerator UpdateAnim()
    {
        while (true)
        {
            int a = Random.Range(0, 4);
            // Without honey, a is 2 or 3 half the time and picks one of two idles; with honey,
            // half of the rolls play Idle1 only.
            if (animator.GetBool("Honey") == false)
            {
                if (a == 2)
                {
                    animator.SetTrigger("Idle1");
                }
                else if (a == 3)
                {
                    animator.SetTrigger("Idle2");
                }
            }
            else
            {
                if (a > 1)
                {
                    animator.SetTrigger("Idle1");
                }
            }

            // One roll every five seconds while visible.
            yield return new WaitForSeconds(5.0f);
        }
    }
}

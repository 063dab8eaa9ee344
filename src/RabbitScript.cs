using UnityEngine;
using System.Collections;

public class RabbitScript : MonoBehaviour
{
    // Компонент анимации
    private Animator animator;

    // Прыгает ли кролик
    [HideInInspector]
    public bool Jump;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом анимации
        animator = GetComponent<Animator>();

        // Random phase on the Jump state so rabbits do not hop together.
        animator.Play("Jump", 0, Random.value);
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится видимым
    private void OnBecameVisible()
    {
        // Продолжить управлять компонентом анимации
        animator.enabled = true;
        animator.StopPlayback();
        // The sound plays only while the rabbit is seen.
        GetComponent<AudioSource>().Play();
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится невидимым
    private void OnBecameInvisible()
    {
        // Временно прекратить управлять компонентом анимации
        GetComponent<AudioSource>().Stop();
        animator.StartPlayback();
        // The animator is disabled off screen.
        animator.enabled = false;
    }


    /// <summary>
    /// Кролик, не достигший высоты, прячется в норку.
    /// </summary>
    public void Jumping()
    {
        StartCoroutine(StartJumpEnd());
    }


    // Прятать кролика в норку
    private IEnumerator StartJumpEnd()
    {
        // The rabbit rises and moves into the burrow over about 5 s of game time.
        animator.SetTrigger("JumpEnd");

        float currTime = 0f;
        float time = 5.0f;

        do
        {
            // 9 units a second: the step of 0.15 a frame at 60 frames a second, scaled by the
            // frame time so the distance does not depend on the frame rate.
            transform.Translate(0.0f, 9f * Time.deltaTime, 9f * Time.deltaTime);
            currTime += Time.deltaTime;
            // The wait is at least a frame, so currTime grows by the frame time.
            yield return new WaitForSeconds(0.01f);
        }
        while (currTime <= time);

        // The rabbit stays hidden afterwards.
        gameObject.SetActive(false);
    }

}

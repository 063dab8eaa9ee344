using UnityEngine;

public class AnimScript : MonoBehaviour
{

    // Компонент анимации
    private Animator animator;


    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом анимации
        animator = GetComponent<Animator>();
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится видимым
    private void OnBecameVisible()
    {
        // Продолжить управлять компонентом анимации
        animator.enabled = true;
        // Leaving playback mode resumes normal animation after the object was off screen.
        animator.StopPlayback();
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится невидимым
    private void OnBecameInvisible()
    {
        // Временно прекратить управлять компонентом анимации
        animator.StartPlayback();
        // Disabling the animator while off screen saves its per-frame update.
        animator.enabled = false;
    }
}

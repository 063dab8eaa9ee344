/*
 * Animates a small bird that, while on screen, may hop every five seconds and flies away when the
 * player touches it. Awake freezes and disables the Animator. OnBecameVisible resumes it and
 * starts UpdateAnim, and OnBecameInvisible freezes it and stops that coroutine. Once the trigger
 * sets fly, both visibility callbacks do nothing, so Flying runs its five seconds off screen too
 * and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class LittleBirdScript : MonoBehaviour
{
    // Компонент анимации
    private Animator animator;

    private bool walk;
    private bool fly;

    // Запущенные действия птицы
    private Coroutine updateAnim;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом анимации
        animator = GetComponent<Animator>();

        // Starts at a random point in the layer-0 animation, then stays frozen until the bird is
        // first visible.
        animator.Play(0, 0, Random.value);
        animator.StartPlayback();
        animator.enabled = false;

        walk = true;
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится видимым
    private void OnBecameVisible()
    {
        if (fly == false)
        {
            // Продолжить управлять компонентом анимации
            animator.enabled = true;
            animator.StopPlayback();
            // Each time the bird becomes visible a new UpdateAnim starts; the stored handle lets
            // OnBecameInvisible stop exactly that one.
            updateAnim = StartCoroutine(UpdateAnim());
        }
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится невидимым
    private void OnBecameInvisible()
    {
        if (fly == false)
        {
            // Временно прекратить управлять компонентом анимации
            animator.StartPlayback();
            animator.enabled = false;
            if (updateAnim != null)
            {
                StopCoroutine(updateAnim);
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") == true)
        {
            fly = true;
            StopAllCoroutines();
            StartCoroutine(Flying());
        }
    }





    // Подпрыгивание
    private IEnumerator Jumping()
    {
        walk = false;

        GetComponent<Animator>().SetTrigger("Jump");

        // Moves 2 units a second for 0.6 s against the facing sign, then flips scale.x so the next
        // hop goes back. With scale.x at 1 the velocity is -2, then +2.
        GetComponent<Rigidbody>().velocity = new Vector3(-2f * Mathf.Sign(transform.localScale.x), 0f, 0f);
        yield return new WaitForSeconds(0.6f);
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        transform.localScale = new Vector3(transform.localScale.x * (-1), transform.localScale.y, transform.localScale.z);
        walk = true;
    }

    // Полёт
    private IEnumerator Flying()
    {
        GetComponent<SphereCollider>().enabled = false;

        GetComponent<Animator>().SetTrigger("Fly");
        GetComponent<AudioSource>().Play();
        // With a positive scale.x the velocity is (-20, 5, 0) until the object is deactivated.
        GetComponent<Rigidbody>().velocity = new Vector3(-20f * Mathf.Sign(transform.localScale.x), 5f, 0f);

        yield return new WaitForSeconds(5f);
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        gameObject.SetActive(false);
    }

    // Действия птицы случайным образом каждые пять секунд
    private IEnumerator UpdateAnim()
    {
        while (true)
        {
            if (GetComponent<SphereCollider>().enabled == true && walk == true)
            {
                // Random.Range(0, 3) excludes 3, so a hop starts on one tick in three; walk stays
                // false during the hop.
                if (Random.Range(0, 3) == 2)
                {
                    StartCoroutine(Jumping());
                }
            }

            yield return new WaitForSeconds(5.0f);
        }
    }

}

/*
 * Animates a crow that idles and hops while on screen and flies off when the player touches it.
 * Awake freezes the Animator. OnBecameVisible resumes it and starts UpdateAnim, which every five
 * seconds may play Idle1 or start Jumping, and OnBecameInvisible freezes it and stops that
 * coroutine. The walk flag blocks new actions during a hop. Once set, fly makes both visibility
 * callbacks do nothing, so Flying can finish off screen.
 */
using UnityEngine;
using System.Collections;

public class CrowScript : MonoBehaviour
{
    // Компонент анимации
    private Animator animator;

    private bool walk;
    private bool fly;

    // Запущенные действия ворона
    private Coroutine updateAnim;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом анимации
        animator = GetComponent<Animator>();

        // Starts layer 0 at a random normalized time between 0 and 1, then freezes and disables
        // the Animator until the crow first becomes visible.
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
            updateAnim = StartCoroutine(UpdateAnim());
        }
    }

    // Выполняет перед визуализацией на каждом интервале, когда объект становится невидимым
    private void OnBecameInvisible()
    {
        // Skipped while flying, so going off screen cannot stop Flying before it deactivates the
        // object.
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
            // Stops UpdateAnim and any hop in progress; Flying then overwrites the hop velocity.
            StopAllCoroutines();
            StartCoroutine(Flying());
        }
    }





    // Подпрыгивание
    private IEnumerator Jumping()
    {
        walk = false;

        animator.SetTrigger("Jump");

        // Moves 2 units a second against the facing sign for one second, then flips scale.x. With
        // scale.x at 1 this hop goes at x = -2 and the next at +2.
        GetComponent<Rigidbody>().velocity = new Vector3(-2f * Mathf.Sign(transform.localScale.x), 0f, 0f);
        yield return new WaitForSeconds(1f);
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        transform.localScale = new Vector3(transform.localScale.x * (-1), transform.localScale.y, transform.localScale.z);
        walk = true;
    }

    // Полёт
    private IEnumerator Flying()
    {
        GetComponent<SphereCollider>().enabled = false;

        animator.SetTrigger("Fly");
        GetComponent<AudioSource>().Play();
        // With a positive scale.x the crow flies at (-15, 5, 0) and tilts 20 degrees; both flip
        // with the sign.
        GetComponent<Rigidbody>().velocity = new Vector3(-15f * Mathf.Sign(transform.localScale.x), 5f, 0f);
        transform.Rotate(0f, 0f, 20f * Mathf.Sign(transform.localScale.x));

        yield return new WaitForSeconds(5f);
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        gameObject.SetActive(false);
    }

    // Действия ворона случайным образом каждые пять секунд
    private IEnumerator UpdateAnim()
    {
        while (true)
        {
            if (GetComponent<SphereCollider>().enabled == true && walk == true)
            {
                // The values are 0, 1 and 2: 1 plays Idle1, 2 starts a hop and 0 does nothing. A
                // hop ends after one second, so walk is true again by the next tick.
                int a = Random.Range(0, 3);

                if (a == 1)
                {
                    animator.SetTrigger("Idle1");
                }
                else if (a == 2)
                {
                    StartCoroutine(Jumping());
                }
            }

            yield return new WaitForSeconds(5.0f);
        }
    }

}

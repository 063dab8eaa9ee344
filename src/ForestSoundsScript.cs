using UnityEngine;
using System.Collections;

public class ForestSoundsScript : MonoBehaviour
{
    // Компонент аудио
    private AudioSource source;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Управлять компонентом аудио
        source = GetComponent<AudioSource>();

        // Действия
        StartCoroutine(UpdateAnim());
    }

    // Действия случайным образом каждые десять секунд
    private IEnumerator UpdateAnim()
    {
        // Nothing plays in the first five seconds.
        yield return new WaitForSeconds(5.0f);
        while (true)
        {
            // Plays on about one roll in three, once every ten seconds.
            if (Random.Range(0, 3) == 2)
            {
                source.Play();
            }

            yield return new WaitForSeconds(10.0f);
        }
    }
}

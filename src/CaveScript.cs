using UnityEngine;
using System.Collections;

public class CaveScript : MonoBehaviour
{
    // Холодная ли пещера
    public bool Cold;

    // Квест пещеры
    public CaveQuests CaveQuest;

    // Массив костров вблизи пещеры
    public GameObject[] Fires;


    // Выполняется при запуске объекта
    private void Start()
    {
        // Сразу окрасить холодную пещеру
        if (Cold == true)
        {
            // Expects a child named Walls; Find returns null without it and this line throws.
            foreach (SpriteRenderer s in transform.Find("Walls").GetComponentsInChildren<SpriteRenderer>())
            {
                // Cold tint; SearchHot and SearchCold fade between this and the warm tint.
                s.color = new Color32(234, 248, 255, 255);
            }
        }
    }

    /// <summary>
    /// Проверить квест на жару.
    /// </summary>
    public bool SearchHot()
    {
        // Проверить светятся ли костры
        foreach (GameObject f in Fires)
        {
            // Every fire must be lit; with an empty Fires array the cave counts as warmed at once.
            if (f.GetComponent<Animator>().GetBool("Fire") == false)
            {
                return false;
            }
        }
        // Cold changes before the fade ends, so a check right after sees the new state.
        Cold = false;

        // Высветлить пещеру
        foreach (SpriteRenderer s in transform.Find("Walls").GetComponentsInChildren<SpriteRenderer>())
        {
            // The fade always starts from the cold tint, even if the walls hold another color.
            StartCoroutine(NewColor(s, new Color32(234, 248, 255, 255), new Color32(227, 222, 189, 255)));
        }

        return true;
    }

    /// <summary>
    /// Проверить квест на холод.
    /// </summary>
    public bool SearchCold()
    {
        // Проверить светятся ли костры
        foreach (GameObject f in Fires)
        {
            // Any lit fire fails the cold check; an empty Fires array passes it.
            if (f.GetComponent<Animator>().GetBool("Fire") == true)
            {
                return false;
            }
        }
        Cold = true;

        // Затемнить пещеру
        foreach (SpriteRenderer s in transform.Find("Walls").GetComponentsInChildren<SpriteRenderer>())
        {
            // Starts from the warm tint; calling twice runs two fades on each sprite at once.
            StartCoroutine(NewColor(s, new Color32(227, 222, 189, 255), new Color32(234, 248, 255, 255)));
        }

        return true;
    }

    // Плавное изменение фона
    private IEnumerator NewColor(SpriteRenderer sprite, Color a, Color b)
    {
        float currTime = 0f;
        // Fade length in seconds.
        float time = 0.8f;

        do
        {
            // The last frame may stop just short of b, because the loop ends once currTime passes
            // time.
            sprite.color = Color.Lerp(a, b, currTime / time);
            currTime += Time.deltaTime;
            yield return null;
        }
        while (currTime <= time);
    }
    
}

/*
 * Runs the gates of the rainbow flower puzzle: an endless light show on the gate lamps and a check
 * of the flowers' colors. Start turns on the Gates child's "Rainbow" animation and launches
 * ChangeLight, which keeps cycling even after the gates open. GatesCheck reads
 * PuzzleFlowerScript.Position on Flowers 0 to 6, so it needs at least seven entries. On an exact
 * match it sets the static Controller.PuzzleRainbow and Open, plays the sound and fires the Gates
 * child's "Open" trigger; a mismatch changes nothing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Скрипт Ворот головоломки "Радуга" и их состояния.
/// </summary>
public class PuzzleGatesFlowersScript : MonoBehaviour
{
    // Массив цветков
    public GameObject[] Flowers;

    // Массив ламп ворот
    public SpriteRenderer[] GatesFlowers;

    // Открытые ворота
    [HideInInspector]
    public bool Open;


    /// <summary>
    /// Выполняется при запуске объекта.
    /// </summary>
    private void Start()
    {
        // Переливание лампочек
        transform.Find("Gates").GetComponent<Animator>().SetBool("Rainbow", true);
        // The coroutine is run by this component, so it stops if the object is deactivated or
        // destroyed.
        StartCoroutine(ChangeLight());
    }

    /// <summary>
    /// Проверить, правильно ли расставлены цветки.
    /// </summary>
    public void GatesCheck()
    {
        // По порядку должны идти цвета "Оранжевый", "Фиолетовый", "Голубой", "Зелёный", "Синий", "Жёлтый", "Красный"
        if ((Flowers[0].GetComponent<PuzzleFlowerScript>().Position == 1) &&
            (Flowers[1].GetComponent<PuzzleFlowerScript>().Position == 6) &&
            (Flowers[2].GetComponent<PuzzleFlowerScript>().Position == 4) &&
            (Flowers[3].GetComponent<PuzzleFlowerScript>().Position == 3) &&
            (Flowers[4].GetComponent<PuzzleFlowerScript>().Position == 5) &&
            (Flowers[5].GetComponent<PuzzleFlowerScript>().Position == 2) &&
            (Flowers[6].GetComponent<PuzzleFlowerScript>().Position == 0))
        {
            Controller.PuzzleRainbow = true;
            Open = true;
            GetComponent<AudioSource>().Play();
            transform.Find("Gates").GetComponent<Animator>().SetTrigger("Open");
        }
    }

    // Переливание лампочек
    private IEnumerator ChangeLight()
    {
        // Each pass lights lamps 0 to 6 in turn with red, orange, yellow, green, cyan, blue and
        // violet, the same order as PuzzleFlowerScript's position scale. Each lamp fades in for
        // one second and back to white for one second, so a full pass takes about 14 seconds, and
        // the loop never ends on its own. GatesFlowers needs at least seven entries.
        while (true)
        {
            // The timer is reset before every phase, and the duration is one second for all
            // fourteen phases.
            float currTime = 0f;
            float time = 1.0f;

            // The do-while sets a color before it tests the timer, and Color.Lerp clamps t to
            // 0..1. With 0.3 s frames, colors are set at 0, 0.3, 0.6 and 0.9, and the loop exits
            // at 1.2, leaving the lamp 90% of the way. The next phase then starts from the exact
            // end color.
            do
            {
                GatesFlowers[0].color = Color.Lerp(Color.white, Color.red, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[0].color = Color.Lerp(Color.red, Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                // Orange is given as RGB (1, 0.5, 0); the fade back in the next phase starts from
                // the same value, so the lamp returns from the color it headed for.
                GatesFlowers[1].color = Color.Lerp(Color.white, new Color(1f, 0.5f, 0f), currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[1].color = Color.Lerp(new Color(1f, 0.5f, 0f), Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[2].color = Color.Lerp(Color.white, new Color(1f, 1f, 0f), currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[2].color = Color.Lerp(new Color(1f, 1f, 0f), Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[3].color = Color.Lerp(Color.white, Color.green, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[3].color = Color.Lerp(Color.green, Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[4].color = Color.Lerp(Color.white, Color.cyan, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[4].color = Color.Lerp(Color.cyan, Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[5].color = Color.Lerp(Color.white, Color.blue, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[5].color = Color.Lerp(Color.blue, Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                // Violet is given as RGB (0.5, 0, 1); after its fade back to white, the outer
                // while restarts at lamp 0.
                GatesFlowers[6].color = Color.Lerp(Color.white, new Color(0.5f, 0f, 1f), currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);

            currTime = 0f;
            do
            {
                GatesFlowers[6].color = Color.Lerp(new Color(0.5f, 0f, 1f), Color.white, currTime / time);
                currTime += Time.deltaTime;
                yield return null;
            }
            while (currTime <= time);
        }
    }
    
}

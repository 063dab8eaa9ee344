/*
 * Plays the secret ending as a timed chain of fades, then hands control back to the game. The
 * component's own Image fades in over two seconds. Each image in _endImages then fades in for two
 * seconds, stays for two and fades out for two. Finally the background fades out. With three
 * images this takes about 4 + 3 × 6 = 22 seconds. The game state then returns to States.Game and
 * the object hides itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SecretEndingScript : MonoBehaviour
{
    [SerializeField]
    private Image[] _endImages;

    public void SetSecretEnd()
    {
        // The object is made active before the coroutine starts, since Unity cannot start a
        // coroutine on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(SetEnd());
    }

    private IEnumerator SetEnd()
    {
        //Purple bg appear
        float currTime = 0.0f;
        float time = 2.0f;
        do
        {
            GetComponent<Image>().color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), currTime / time);
            currTime += Time.deltaTime;

            yield return null;
        }
        while (currTime <= time);

        for (int i = 0; i < _endImages.Length; i++)
        {
            _endImages[i].gameObject.SetActive(true);

            currTime = 0.0f;
            do
            {
                _endImages[i].color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), currTime / time);
                currTime += Time.deltaTime;

                yield return null;
            }
            while (currTime <= time);

            yield return new WaitForSeconds(2.0f);

            currTime = 0.0f;
            do
            {
                _endImages[i].color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), currTime / time);
                currTime += Time.deltaTime;

                yield return null;
            }
            while (currTime <= time);

            _endImages[i].gameObject.SetActive(false);
        }

        //Purple bg disappear
        currTime = 0.0f;
        do
        {
            GetComponent<Image>().color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), currTime / time);
            currTime += Time.deltaTime;

            yield return null;
        }
        while (currTime <= time);

        GameManager.GameState = States.Game;
        gameObject.SetActive(false);
    }
}

/*
 * Represents one HUD slot that shows an optional count and can play a yellow highlight. Interface
 * reveals the slot through SetItem. The glow coroutine's handle is kept, so a new reveal, enabling
 * or disabling stops the old glow and hides the light image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemScript : MonoBehaviour
{
    [SerializeField]
    private Text _num;
    [SerializeField]
    private Image _light;

    private Coroutine _lightRoutine;

    void OnEnable()
    {
        if (_lightRoutine != null)
        {
            StopCoroutine(_lightRoutine);
        }
        _light.gameObject.SetActive(false);
    }
    void OnDisable()
    {
        if (_lightRoutine != null)
        {
            StopCoroutine(_lightRoutine);
        }
        _light.gameObject.SetActive(false);
    }
    public void SetItem(int count = 1, bool light = true)
    {
        if (_num != null)
        {
            _num.text = count.ToString();
        }
        // Activation must come first: if the slot was hidden, OnEnable runs here, and the glow can
        // only start on an active object.
        gameObject.SetActive(true);
        if (_lightRoutine != null)
        {
            StopCoroutine(_lightRoutine);
            _light.gameObject.SetActive(false);
        }
        if (light)
        {
            _lightRoutine = StartCoroutine(SetLight());
        }
    }

    #region Coroutine

    /// <summary>
    /// Fades the light's alpha from 0 to 130/255 over 0.8 s, holds it for 2 s, fades it back and
    /// hides it.
    /// </summary>
    IEnumerator SetLight()
    {
        _light.gameObject.SetActive(true);
        float currTime = 0;
        float time = 0.8f;
        do
        {
            _light.color = Color.Lerp(new Color(1, 1, 0, 0), new Color(1, 1, 0, 130.0f / 255), currTime / time);
            currTime += Time.deltaTime;
            yield return null;
        } while (currTime <= time);

        yield return new WaitForSeconds(2f);

        currTime = 0;
        do
        {
            _light.color = Color.Lerp(new Color(1, 1, 0, 130.0f / 255), new Color(1, 1, 0, 0), currTime / time);
            currTime += Time.deltaTime;
            yield return null;
        } while (currTime <= time);
        _light.gameObject.SetActive(false);
        _lightRoutine = null;
    }

    #endregion
}

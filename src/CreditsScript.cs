/*
 * Scrolls the credits panel up the screen, waits, then hides; Cancel stops it early. _routine
 * tracks the single running scroll so restarting or cancelling stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CreditsScript : MonoBehaviour
{
	[SerializeField]
	Transform _panel;
	float posY;
	Coroutine _routine;

	void Update()
	{
		//Отмена титров
		if (Input.GetAxis("Cancel") > 0)
		{
			if (_routine != null)
			{
				StopCoroutine(_routine);
			}
			_routine = null;
			gameObject.SetActive(false);
		}
	}
	public void StartText()
	{
		gameObject.SetActive(true);
		if (_routine != null)
		{
			StopCoroutine(_routine);
		}
		_routine = StartCoroutine(ScrollText());
	}
	IEnumerator ScrollText()
	{
		posY = 0;
		// Scaled to 768-pixel height: at 1080 pixels the panel stops near 1009.7, moving about
		// 1.97 pixels per step.
		float maxPosY = Screen.height - 50 * Screen.height / 768f;
		while (posY < maxPosY)
		{
			_panel.position = new Vector3(_panel.position.x, posY, _panel.position.z);
			posY += 1.4f * Screen.height / 768f;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(15);
		_routine = null;
		gameObject.SetActive(false);
	}
}

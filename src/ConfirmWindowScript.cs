/*
 * OK starts a new game via the main menu, then hides; Return only hides.
 */
using UnityEngine;

public class ConfirmWindowScript : MonoBehaviour
{
	public void Return()
	{
		gameObject.SetActive(false);
	}
	public void OkButton()
	{
		GameManager.CanvasGame.GetMainMenu().GetComponent<MainMenuScript>().NewGame(true);
		gameObject.SetActive(false);
	}
}

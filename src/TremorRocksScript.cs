/*
 * Fires the attached Animator's "Fall" trigger whenever a Player-tagged collider enters this
 * object's trigger.
 */
using UnityEngine;

public class TremorRocksScript : MonoBehaviour
{

    // Запуск падения камней
    private void OnTriggerEnter(Collider myTrigger)
    {
        if (myTrigger.CompareTag("Player") == true)
        {
            GetComponent<Animator>().SetTrigger("Fall");
        }
    }

}

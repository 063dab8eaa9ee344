/*
 * Sets a fire's starting state in Start from the Fire field, with the behavior chosen by the
 * object's tag; tags other than Campfire, Trash and CaveTorch are left untouched.
 * CaveScript.SearchHot and SearchCold read the Animator "Fire" bool written here on the cave's
 * fires.
 */
using UnityEngine;

public class FireScript : MonoBehaviour
{
    // Горит ли пламя
    public bool Fire;

    // Выполняется при запуске объекта
    private void Start()
    {
        // Проверить костёр ли это
        switch (this.tag)
        {
            case "Campfire":
                // Written whether the fire is lit or not, so an unlit campfire's Animator holds
                // false.
                this.GetComponent<Animator>().SetBool("Fire", Fire);
                if (Fire == true)
                {
                    // Включить звук потрескивания
                    this.GetComponent<AudioSource>().Play();
                    // Включить коллайдер физики ходьбы по игнорируемым объектам
                    foreach (CapsuleCollider c in this.GetComponents<CapsuleCollider>())
                    {
                        // Only the first non-trigger capsule collider is enabled; this break
                        // leaves the loop, and the one below leaves the switch.
                        if (c.isTrigger == false)
                        {
                            c.enabled = true;
                            break;
                        }
                    }

                    break;
                }

                break;

            case "Trash":
                if (Fire == true)
                {
                    // Включить звук потрескивания
                    this.GetComponent<AudioSource>().Play();
                    // Включить аниматоры огней
                    foreach (Animator a in this.GetComponentsInChildren<Animator>())
                    {
                        // GetComponentsInChildren includes this object's own Animator as well as
                        // those of its children.
                        a.SetBool("Fire", Fire);
                    }
                }

                break;

            case "CaveTorch":
                // Включить пламя
                this.GetComponent<Animator>().SetBool("Fire", Fire);
                if (Fire == true)
                {
                    // Включить звук потрескивания
                    this.GetComponent<AudioSource>().loop = true;
                    this.GetComponent<AudioSource>().Play();
                    // Погасить угли
                    if (GetComponent<GoScript>().go != null)
                    {
                        foreach (BoxCollider c in GetComponent<GoScript>().go.GetComponents<BoxCollider>())
                        {
                            c.enabled = false;
                        }
                        foreach (SpriteRenderer s in GetComponent<GoScript>().go.transform.Find("Caps").GetComponentsInChildren<SpriteRenderer>())
                        {
                            // An alpha of 0 makes every sprite under the linked object's Caps
                            // child fully transparent, and its box colliders were disabled just
                            // above.
                            s.color = new Color32(221, 221, 221, 0);
                        }
                    }
                }

                break;
        }
    }
    
}

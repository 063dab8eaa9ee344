/*
 * Declares an empty component that Unity allows only once per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
}

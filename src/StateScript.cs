/*
 * Stores one public integer, Num, on a GameObject for other scripts to read.
 */
using UnityEngine;

public class StateScript : MonoBehaviour
{
    public int Num;
}

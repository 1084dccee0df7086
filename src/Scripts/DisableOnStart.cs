/*
 * Removes its whole game object as soon as it wakes.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }
}

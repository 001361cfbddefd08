/*
 * Holds one static screen position, reachable without any instance of the class.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour
{
    public static Vector2 screenPosition;
}

using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static Vector2 velosity;
    public static Vector2 screenRotation;
    public static Vector2 gragCamera;
}

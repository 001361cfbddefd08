using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static Vector2 velosity;
    public static Vector2 screenRotation;
    public static Vector2 gragCamera;

    /// <summary>Hands the touch drag on the background (FonInput) to the follow camera each step.</summary>
    void FixedUpdate()
    {
        screenRotation = FonInput.fonInput;
    }
}

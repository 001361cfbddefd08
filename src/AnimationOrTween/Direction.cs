/*
 * Names three directions as signed integers: Forward 1, Reverse -1, Toggle 0.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Forward = 1,
        Reverse = -1,
        Toggle = 0
    }
}

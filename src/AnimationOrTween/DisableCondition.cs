/*
 * Labels three disable choices with the same signs as Direction: 1, -1, 0.
 */
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterForward = 1,
        DisableAfterReverse = -1,
        DoNotDisable = 0
    }
}

/*
 * Two choices, DoNothing at 0 and EnableThenPlay at 1, so DoNothing is default.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1
    }
}

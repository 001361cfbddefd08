/*
 * Fourteen trigger events with distinct codes 0 to 13, declared alphabetically, so declaration
 * order differs from code order.
 */
namespace AnimationOrTween
{
    public enum Trigger
    {
        OnActivate = 7,
        OnActivateFalse = 9,
        OnActivateTrue = 8,
        OnClick = 0,
        OnDoubleClick = 10,
        OnHover = 1,
        OnHoverFalse = 4,
        OnHoverTrue = 3,
        OnPress = 2,
        OnPressFalse = 6,
        OnPressTrue = 5,
        OnSelect = 11,
        OnSelectFalse = 13,
        OnSelectTrue = 12
    }
}

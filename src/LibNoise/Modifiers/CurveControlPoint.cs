/*
 * Value type pairing an input double with the output double it maps to.
 */
using LibNoise;

namespace LibNoise.Modifiers
{
    public struct CurveControlPoint
    {
        public double Input;
        public double Output;
    }
}

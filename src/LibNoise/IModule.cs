/*
 * Noise source contract returning one double for each three-dimensional double coordinate.
 */
namespace LibNoise
{
    public interface IModule
    {
        double GetValue(double x, double y, double z);
    }
}

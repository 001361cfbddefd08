/*
 * Three quality levels whose values rank Low 0, Standard 1, High 2.
 */
namespace LibNoise
{
    public enum NoiseQuality
    {
        Standard = 1,
        High = 2,
        Low = 0
    }
}

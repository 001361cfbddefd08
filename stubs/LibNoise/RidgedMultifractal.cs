// Stand-in for LibNoise's RidgedMultifractal module: ridged multifractal noise over coherent gradient noise.
using System;

namespace LibNoise
{
    /// <summary>
    /// Each octave takes gradient noise n, turns it into a ridge (1 - |n|)^2, weights it by the previous octave's
    /// ridge (so detail gathers on the ridges) and by frequency^-1, then raises the frequency by Lacunarity.
    /// The sum is scaled to the -1..1 range. The same Seed always gives the same values.
    /// </summary>
    public class RidgedMultifractal : IModule
    {
        public int Seed = 0;
        public double Frequency = 1.0;
        public double Lacunarity = 2.0;
        public int OctaveCount = 6;
        public NoiseQuality NoiseQuality = NoiseQuality.Standard;

        public double GetValue(double x, double y, double z)
        {
            x *= Frequency;
            y *= Frequency;
            z *= Frequency;
            double value = 0.0, total = 0.0, weight = 1.0, spectral = 1.0;

            for (int i = 0; i < OctaveCount; ++i)
            {
                double signal = 1.0 - Math.Min(1.0, Math.Abs(GradientNoise(x, y, z, Seed + i)));
                signal *= signal * weight;
                weight = Math.Min(1.0, signal * 2.0);
                value += signal * spectral;
                total += spectral;
                spectral /= Lacunarity;
                x *= Lacunarity;
                y *= Lacunarity;
                z *= Lacunarity;
            }
            return (total > 0.0) ? value / total * 2.0 - 1.0 : 0.0;
        }

        /// <summary>
        /// Gradient noise: each lattice corner has a pseudo-random gradient, and the dot products with the offsets
        /// to the point are blended by the quality's curve. It is 0 on every lattice point.
        /// </summary>
        double GradientNoise(double x, double y, double z, int seed)
        {
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y), z0 = (int)Math.Floor(z);
            double fx = x - x0, fy = y - y0, fz = z - z0;
            double sx = Curve(fx), sy = Curve(fy), sz = Curve(fz);
            double result = 0.0;

            for (int i = 0; i < 8; ++i)
            {
                int dx = i & 1, dy = (i >> 1) & 1, dz = i >> 2;
                double w = (dx == 1 ? sx : 1.0 - sx) * (dy == 1 ? sy : 1.0 - sy) * (dz == 1 ? sz : 1.0 - sz);
                result += w * Gradient(x0 + dx, y0 + dy, z0 + dz, seed, fx - dx, fy - dy, fz - dz);
            }
            return result;
        }

        double Curve(double t)
        {
            if (NoiseQuality == NoiseQuality.Low) return t;
            if (NoiseQuality == NoiseQuality.Standard) return t * t * (3.0 - 2.0 * t);
            return t * t * t * (t * (t * 6.0 - 15.0) + 10.0);
        }

        /// <summary>
        /// Dot product of the offset with one of the 12 cube-edge directions, picked by a hash of the corner and seed.
        /// </summary>
        static double Gradient(int ix, int iy, int iz, int seed, double fx, double fy, double fz)
        {
            uint h = (uint)ix * 0x8da6b343u ^ (uint)iy * 0xd8163841u ^ (uint)iz * 0xcb1ab31fu ^ (uint)seed * 0x9e3779b9u;
            h ^= h >> 15;
            h *= 0x2c1b3c6du;
            h ^= h >> 12;
            int g = (int)(h % 12u);
            double a = (g & 1) == 0 ? 1.0 : -1.0, b = (g & 2) == 0 ? 1.0 : -1.0;
            if (g < 4) return a * fx + b * fy;
            if (g < 8) return a * fx + b * fz;
            return a * fy + b * fz;
        }
    }
}

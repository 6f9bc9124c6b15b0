// Stand-in for UnityEngine.Random (engine): a seeded generator (InitState sets the seed).
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// The generator always starts from seed 0, so every run draws the same sequence until
        /// InitState is called; Unity seeds its generator differently at each start.
        /// </summary>
        private static System.Random _rng = new System.Random(0);

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        public static float value { get { return (float)_rng.NextDouble(); } }
        /// <summary>
        /// NextDouble is below 1, so max is never returned, while Unity's float Range may return
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = _rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(_rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = _rng.NextDouble() * 2 - 1, a = _rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(_rng.NextDouble(), 1.0 / 3.0); } }

        public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
    }
}

// Stand-in for the easing helper Race.Interpolate (Unify-wiki style Ease(EaseType) -> Function):
// own code and formulas, written from the game's call in LightPulse.
using System;

namespace Race
{
    public class Interpolate
    {
        public enum EaseType
        {
            EaseInOutSine
        }

        /// <summary>Value at elapsedTime of a move from start by distance that lasts duration.</summary>
        public delegate float Function(float start, float distance, float elapsedTime, float duration);

        public static Function Ease(EaseType type)
        {
            Func<float, float> curve = Curve(type);
            return (start, distance, elapsed, duration) =>
                start + distance * curve(duration <= 0f ? 1f : Math.Clamp(elapsed / duration, 0f, 1f));
        }

        // Each curve maps progress 0..1 to eased progress 0..1.
        static Func<float, float> Curve(EaseType type)
        {
            switch (type)
            {
                case EaseType.EaseInOutSine: return t => (1f - MathF.Cos(t * MathF.PI)) / 2f;
                default: return t => t;
            }
        }
    }
}

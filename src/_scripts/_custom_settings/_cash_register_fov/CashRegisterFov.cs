/*
 * Saves a normalized 0–1 slider value and maps it linearly onto 40–60 degrees of field of view.
 * After each save, listeners receive the value in degrees.
 */
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;
using UnityEngine.Events;

namespace _scripts._custom_settings._cash_register_fov
{
    public class CashRegisterFov : MonoBehaviour
    {
        private const string PlayerPrefKey = "cash-register-fov";
        /// <summary>
        /// x is the lowest and y the highest field of view in degrees.
        /// </summary>
        private static readonly Vector2 FovRange = new(40f, 60f);

        public UnityEvent<float> onCashRegisterFovChanged;

        public void SaveNormalizedFov(float value)
        {
            PlayerPrefsGeneric.SetFloat(PlayerPrefKey, value);
            PlayerPrefsGeneric.Save();
            
            onCashRegisterFovChanged?.Invoke(Denormalize(value));
        }

        public float Denormalize(float percentage)
        {
            // For example, 0.5 gives 40 + 20 × 0.5 = 50. Nothing is clamped, so 1.5 would give 70.
            return FovRange.x + (FovRange.y - FovRange.x) * percentage;
        }
        
        private float Normalize(float value)
        {
            return (value - FovRange.x) / (FovRange.y - FovRange.x);
        }

        public float GetNormalizedFovBetween0And1()
        {
            // Reverses Denormalize, so a stored value comes back unchanged (0.5 → 50 → 0.5).
            return Normalize(GetFov());
        }

        public float GetFov()
        {
            if (!PlayerPrefsGeneric.HasKey(PlayerPrefKey))
            {
                // With nothing saved the result is 60, the top of the range, so the slider starts
                // at 1.
                return 60f;
            }

            return Denormalize(PlayerPrefsGeneric.GetFloat(PlayerPrefKey));
        }
    }
}

/*
 * Stores a normalized 0–1 slider value, 0.5 by default, and maps it in two linear pieces to a
 * speed factor of 0.25 at 0, 1 at 0.5 and 4 at 1.
 */
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;
using UnityEngine;

namespace _scripts._custom_settings._cash_register_camera_speed
{
    public class CashRegisterCameraSpeed : MonoBehaviour
    {
        private const string PlayerPrefKey = "cash-register-camera-speed";
        private const float MinimalFactor = 0.25f;

        public float GetCurrentSpeed()
        {
            var normalized = GetCurrentSpeedNormalized();
            if (normalized <= 0.5f)
            {
                // For example, 0.25 gives Lerp(0.25, 1, 0.5) = 0.625 and 0.75 gives Lerp(1, 4,
                // 0.5) = 2.5. Mathf.Lerp clamps t, so stored values outside 0–1 yield 0.25 or 4.
                return Mathf.Lerp(MinimalFactor, 1, normalized * 2);
            }
            return Mathf.Lerp(1, 4, (normalized * 2) - 1);
        }

        public void ChangeTo(float value)
        {
            PlayerPrefsGeneric.SetFloat(PlayerPrefKey, value);
            PlayerPrefsGeneric.Save();
        }

        public float GetCurrentSpeedNormalized()
        {
            if (PlayerPrefsGeneric.HasKey(PlayerPrefKey))
            {
                return PlayerPrefsGeneric.GetFloat(PlayerPrefKey);
            }

            return 0.5f;
        }
    }
}

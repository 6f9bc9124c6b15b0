using UnityEngine;

namespace _scripts._by_scene._common._localizor
{
    /// <summary>
    /// Shows the translation-link button everywhere except on console platforms. When clicked, it
    /// opens a fixed web page.
    /// </summary>
    public class LocalizorButton : MonoBehaviour
    {
        private void Start()
        {
            gameObject.SetActive(!Application.isConsolePlatform);
        }

        public void ToLocalizor()
        {
            Application.OpenURL("https://www.localizor.com/shop-simulator");
        }
    }
}

/*
 * Scene singleton that applies the default font set in the inspector to TextMeshPro texts.
 * SetOnSigns also sets word wrapping, which is off unless asked; Set changes only the font.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;

namespace _scripts._by_scene._store._common._placer;

public class FontSetter : SingletonMonoBehaviour<FontSetter>
{
    [SerializeField]
    private TMPro.TMP_FontAsset defaultFontAsset;

    public void SetOnSigns(TMPro.TMP_Text text, bool enableWordWrapping = false)
    {
        text.font = defaultFontAsset;
        text.enableWordWrapping = enableWordWrapping;
    }
    
    public void Set(TMPro.TMP_Text text)
    {
        text.font = defaultFontAsset;
    }
}

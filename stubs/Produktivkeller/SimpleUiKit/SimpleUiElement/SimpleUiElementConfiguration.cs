// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): how a UI element fades.
using System;

namespace Produktivkeller.SimpleUiKit.Core.Simple_UI_Element
{
    [Serializable]
    public class SimpleUiElementConfiguration
    {
        public float fadeDuration = 0.25f;
        public string fadeInSoundEventKey = "";
    }
}

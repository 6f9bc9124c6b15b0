// Stand-in for the console platform layer (outside code): the platform's overlay.
using System;

namespace Platform
{
    public interface IOverlayProvider
    {
        void RegisterOverlayCallback(Action onOverlayOpened);
        void UnregisterOverlayCallback(Action onOverlayOpened);
    }
}

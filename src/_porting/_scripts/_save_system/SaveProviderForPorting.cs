using Produktivkeller.SimplePorting.Save_System;
using UnityEngine;

namespace _porting._scripts._save_system
{
    /// <summary>
    /// Porting save hook that does nothing, because the game saves on its own.
    /// </summary>
    public class SaveProviderForPorting : MonoBehaviour, ISaveProvider
    {
        public void Save()
        {
            // Do nothing. The game is triggering save automatically.
        }
    }
}

/*
 * Turns an announcement sign into a store object that stays active only in an initialized
 * networked session that is not single-player. It also tags each child Image with a "Make
 * Announcement" action prompt.
 */
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._store._common;
using Fusion;
using CyneVik;
using TMPro;
using Unity.VisualScripting;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._sign
{
    public class AnnouncementSignInStore : MonoBehaviourInStore
    {
        [Inject] private FusionCore _fusionCore;

        protected override void OnInitializeInStore()
        {
            gameObject.SetActive(_fusionCore.IsInitialized && _fusionCore.NetworkRunner.GameMode != GameMode.Single);
            var images = GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                var reIconedImage = image.AddComponent<ReIconedImageAction>();
                reIconedImage.ChangeActionName("Make Announcement");
            }
        }
    }
}

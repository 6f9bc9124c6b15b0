/*
 * Adds an AnnouncementSignInStore to every AnnouncementSign that FindObjectsOfType returns. Each
 * call adds another one, so running it twice leaves a sign with two such components.
 */
using JaldaLor.ShopSimulatorModding.Sign;
using Unity.VisualScripting;

namespace _scripts._by_scene._store._sign
{
    public abstract class SetUpAnnouncementSignsForContent
    {
        public static void ApplyOnFindObjectOfType()
        {
            var announcementSigns = UnityEngine.Object.FindObjectsOfType<AnnouncementSign>();
            foreach (var announcementSign in announcementSigns)
            {
                announcementSign.AddComponent<AnnouncementSignInStore>();
            }
        }
    }
}

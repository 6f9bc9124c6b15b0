/*
 * On in-store initialization, runs the scene-wide ApplyOnFindObjectOfType pass of seven content
 * setup classes once each, in a fixed order. The passes cover accent colors, decals and ambient
 * audio loops, among others, and attach store-side components to the content found in the scene.
 */
using _scripts._by_scene._store._advertisement;
using _scripts._by_scene._store._audio;
using _scripts._by_scene._store._clock;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._sign;
using _scripts._by_scene._store._spline;
using JaldaLor.ShopSimulatorModding.Brand;

namespace _scripts._by_scene._store._brand
{
    public class ApplyBrandOnEnvironment : MonoBehaviourInStore
    {
        protected override void OnInitializeInStore()
        {
            SetUpAccentColorsForContent.ApplyOnFindObjectOfType();
            SetUpDecalsForContent.ApplyOnFindObjectOfType();
            SetUpAmbientAudioLoopForContent.ApplyOnFindObjectOfType();
            SetUpSplineSpawnerForContent.ApplyOnFindObjectOfType();
            SetUpAdvertisementForContent.ApplyOnFindObjectOfType();
            SetUpAnnouncementSignsForContent.ApplyOnFindObjectOfType();
            SetUpClockForContent.ApplyOnFindObjectOfType();
        }
    }
}

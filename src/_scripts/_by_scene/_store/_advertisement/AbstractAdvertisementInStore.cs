/*
 * Attaches an ad display from the Anzu SDK to a store advertisement and configures it from that
 * advertisement's aspect ratio and scale. On initialization it instantiates the shared prefab as a
 * child through the DI container, adds AnzuAd and AnzuStats, and picks either a fallback material
 * or the raycast mask. It then positions and scales the ad and assigns a channel from a dictionary
 * supplied by the subclass, so ads of one subclass with the same ratio share one AnzuChannel. Only
 * the folding-logo ratio listens for playback start, in order to resize a shrink-to-fit child.
 */
using _scripts._by_scene._store._common;
using anzu;
using JaldaLor.ShopSimulatorModding.Advertisement;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._advertisement
{
    public abstract class AbstractAdvertisementInStore : MonoBehaviourInStore
    {
        [Inject] private DiContainer _diContainer;

        private AnzuAd _anzuAd;

        protected abstract string ProvideChannelType();

        protected abstract System.Collections.Generic.Dictionary<AdvertisementAspectRatio, AnzuChannel>
            GetAnzuChannelsByAdvertisementAspectRatio();

        protected override void OnInitializeInStore()
        {
            // The advertisement component must sit on the same GameObject. Its ratio may be
            // changed below and is read again afterwards.
            AbstractAdvertisement abstractAdvertisement = GetComponent<AbstractAdvertisement>();
            GameObject instantiatedGameObject =
                _diContainer.InstantiatePrefab(Anzu.Instance.anzuAdPrefab, transform);
            _anzuAd = instantiatedGameObject.AddComponent<AnzuAd>();
            instantiatedGameObject.AddComponent<AnzuStats>();

            // In the fallback case the folding-logo ratio is rewritten to Wide169 on the
            // advertisement itself. The scale, channel and playback steps below therefore treat it
            // as Wide169, and no playback handler is attached.
            if (_anzuAd.ToString() == "FALLBACK")
            {
                if (abstractAdvertisement.GetAdvertisementAspectRatio() ==
                    AdvertisementAspectRatio.ScreenInExtendedFoldingPetshopLogo)
                {
                    abstractAdvertisement.SetAdvertisementAspectRatio(AdvertisementAspectRatio.Wide169);
                }

                _anzuAd.GetComponent<MeshRenderer>().material =
                    Anzu.Instance.GetFallbackMaterial(abstractAdvertisement.GetAdvertisementAspectRatio());
            }
            else
            {
                _anzuAd.RaycastLayerMask = Anzu.Instance.anzuAdLayerMask;
            }

            UpdateAnzuStats();

            Transform anzuAnimationTransform = _anzuAd.transform;
            // The ad sits 0.0005 units along local z and is turned 180 degrees about y relative to
            // this object.
            anzuAnimationTransform.localPosition = new Vector3(0, 0, .0005f);
            anzuAnimationTransform.localRotation = Quaternion.Euler(0, -180, 0);
            // The folding-logo ratio keeps the uniform GetScale in x and y; every other ratio uses
            // CalculateScale instead. z stays 1 in both cases.
            Vector3 scale = new Vector3(abstractAdvertisement.GetScale(), abstractAdvertisement.GetScale(), 1);
            if (abstractAdvertisement.GetAdvertisementAspectRatio() !=
                AdvertisementAspectRatio.ScreenInExtendedFoldingPetshopLogo)
            {
                Vector2 scale0 = abstractAdvertisement.CalculateScale();
                scale = new Vector3(scale0.x, scale0.y, 1);
            }

            _anzuAd.transform.localScale = scale;

            AnzuChannel anzuChannel = GetOrCreateAnzuChannel(abstractAdvertisement);
            _anzuAd.SetAnzuChannel(anzuChannel);

            if (abstractAdvertisement.GetAdvertisementAspectRatio() ==
                AdvertisementAspectRatio.ScreenInExtendedFoldingPetshopLogo)
            {
                _anzuAd.OnPlaybackStarted += OnPlaybackStarted;
            }
        }

        /// <summary>
        /// The ad's local scale at playback start gives the playing aspect, which is bucketed into
        /// a ratio; the matching shrink-to-fit child is then activated and stretched to that ratio.
        /// Example: a scale of 1.2 by 1 gives aspect 1.2, which is Wide43 (1.33), so the child's y
        /// scale becomes 1.33 / 1.2, about 1.11. A Square aspect of 0.8 instead sets the x scale to
        /// 0.8 / 0.65, about 1.23.
        /// </summary>
        private void OnPlaybackStarted()
        {
            ShrinkToFitAdvertisement shrinkToFitAdvertisement = GetComponent<ShrinkToFitAdvertisement>();
            if (!shrinkToFitAdvertisement)
            {
                return;
            }

            Vector3 playingScale = _anzuAd.transform.localScale;
            float playingAspect = playingScale.x / playingScale.y;

            AdvertisementAspectRatio advertisementAspectRatio = FromAnzuAspectRatio(playingAspect);
            shrinkToFitAdvertisement.Activate(advertisementAspectRatio);

            GameObject active = shrinkToFitAdvertisement.GetActive();

            if (advertisementAspectRatio != AdvertisementAspectRatio.Square)
            {
                active.transform.localScale =
                    new Vector3(1, ToAnzuAspectRatio(advertisementAspectRatio) / playingAspect, 1);
            }
            else
            {
                active.transform.localScale =
                    new Vector3(playingAspect / ToAnzuAspectRatio(advertisementAspectRatio), 1, 1);
            }
        }

        /// <summary>
        /// Skipped when the ad was never created or has already been destroyed, since Unity's null
        /// check then reports false.
        /// </summary>
        private void OnDestroy()
        {
            if (!_anzuAd)
            {
                return;
            }

            _anzuAd.OnPlaybackStarted -= OnPlaybackStarted;
        }

        private void UpdateAnzuStats()
        {
            if (!_anzuAd)
            {
                return;
            }

            if (_anzuAd.TryGetComponent(out AnzuStats anzuStats))
            {
                anzuStats.enabled = Anzu.Instance.showStats;
            }
        }

        /// <summary>
        /// Creates a channel the first time a ratio is requested and stores it in the subclass
        /// dictionary, so later ads with that ratio reuse it. For Wide43 in the Dynamic subclass,
        /// the name becomes "Anzu Channel - Store_Wide43_IMGVID_Dynamic_1". Only the folding-logo
        /// ratio allows shrink-to-fit, and only the other ratios get a fixed AspectRatio.
        /// </summary>
        private AnzuChannel GetOrCreateAnzuChannel(AbstractAdvertisement abstractAdvertisement)
        {
            System.Collections.Generic.Dictionary<AdvertisementAspectRatio, AnzuChannel> anzuChannelsByAspectRatio =
                GetAnzuChannelsByAdvertisementAspectRatio();
            AdvertisementAspectRatio advertisementAspectRatio = abstractAdvertisement.GetAdvertisementAspectRatio();

            if (!anzuChannelsByAspectRatio.ContainsKey(advertisementAspectRatio))
            {
                anzuChannelsByAspectRatio[advertisementAspectRatio] = new AnzuChannel
                {
                    ChannelName = "Anzu Channel - Store_" +
                                  advertisementAspectRatio +
                                  "_IMGVID_" +
                                  ProvideChannelType() +
                                  "_1",
                    AllowShrinkToFit = advertisementAspectRatio ==
                                       AdvertisementAspectRatio.ScreenInExtendedFoldingPetshopLogo,
                    FallbackTimeout = .5f,
                    FallbackClipPath = "anzu-fallback-petshop-" + advertisementAspectRatio + ".jpg"
                };
                if (advertisementAspectRatio !=
                    AdvertisementAspectRatio.ScreenInExtendedFoldingPetshopLogo)
                {
                    anzuChannelsByAspectRatio[advertisementAspectRatio]
                            .AspectRatio =
                        ToAnzuAspectRatio(advertisementAspectRatio);
                }
            }

            return anzuChannelsByAspectRatio[advertisementAspectRatio];
        }

        /// <summary>
        /// Any ratio without a case here, including the folding logo, yields 1.
        /// </summary>
        private float ToAnzuAspectRatio(AdvertisementAspectRatio advertisementAspectRatio)
        {
            return advertisementAspectRatio switch
            {
                AdvertisementAspectRatio.Square => .65f,
                AdvertisementAspectRatio.Wide43 => 1.33f,
                AdvertisementAspectRatio.Wide169 => 1.55f,
                AdvertisementAspectRatio.SuperWide640360 => 6.4f,
                _ => 1
            };
        }

        /// <summary>
        /// Buckets a measured aspect: below 1 is Square, from 1 up to 1.55 is Wide43, from 1.55 up
        /// to 6.4 is Wide169, and 6.4 or more is SuperWide640360.
        /// </summary>
        private AdvertisementAspectRatio FromAnzuAspectRatio(float anzuAspectRatio)
        {
            if (anzuAspectRatio < 1)
            {
                return AdvertisementAspectRatio.Square;
            }

            if (anzuAspectRatio < 1.55f)
            {
                return AdvertisementAspectRatio.Wide43;
            }

            return anzuAspectRatio < 6.4f
                ? AdvertisementAspectRatio.Wide169
                : AdvertisementAspectRatio.SuperWide640360;
        }

        public void ShowStatsFlagHasChanged()
        {
            UpdateAnzuStats();
        }
    }
}

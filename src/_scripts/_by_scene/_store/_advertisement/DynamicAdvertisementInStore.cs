/*
 * A store ad of the Dynamic channel type. Its static dictionary is created on first request and
 * gives every DynamicAdvertisementInStore one shared channel per aspect ratio for the rest of the
 * run, separate from the Environment ads.
 */
using System.Collections.Generic;
using anzu;
using JaldaLor.ShopSimulatorModding.Advertisement;

namespace _scripts._by_scene._store._advertisement
{
    public class DynamicAdvertisementInStore : AbstractAdvertisementInStore
    {
        private static System.Collections.Generic.Dictionary<AdvertisementAspectRatio, AnzuChannel>
            _anzuChannelsByAspectRatio;

        protected override string ProvideChannelType()
        {
            return "Dynamic";
        }

        protected override System.Collections.Generic.Dictionary<AdvertisementAspectRatio, AnzuChannel>
            GetAnzuChannelsByAdvertisementAspectRatio()
        {
            return _anzuChannelsByAspectRatio ??= new Dictionary<AdvertisementAspectRatio, AnzuChannel>();
        }
    }
}

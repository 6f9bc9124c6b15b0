/*
 * A MonoBehaviour that only records which SignType this sign has.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Sign
{
    public class Sign : MonoBehaviour
    {
        [SerializeField] private SignType signType;

        public SignType GetSignType()
        {
            return signType;
        }
    }
}

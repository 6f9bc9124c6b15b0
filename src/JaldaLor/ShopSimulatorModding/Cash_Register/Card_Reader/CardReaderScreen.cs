using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Card_Reader
{
    public class CardReaderScreen : MonoBehaviour
    {
    }
}

/*
 * Lets box types be handled together; Component's transform property satisfies it.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Box
{
    public interface IBox
    {
        Transform transform { get; }
    }
}

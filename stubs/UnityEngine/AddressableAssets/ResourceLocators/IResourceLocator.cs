// Stand-in for Addressables' IResourceLocator (outside library): what a registered content catalog is.
namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
    }
}

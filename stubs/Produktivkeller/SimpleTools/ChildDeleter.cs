// Stand-in for Produktivkeller.SimpleTools (outside library): removes every child of a transform (also as an extension).
using UnityEngine;

namespace Produktivkeller.SimpleTools.Transform_Handling
{
    public static class ChildDeleter
    {
        public static void DeleteAllChildren(this Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(parent.GetChild(i).gameObject);
            }
        }
    }
}

// Stand-in for Produktivkeller.SimpleTools (outside library): an asset with an id; every one made
// registers itself with ScriptableObjectProvider.
using UnityEngine;

namespace Produktivkeller.SimpleTools.Scriptable_Objects
{
    public class ScriptableObjectWithId : ScriptableObject
    {
        public string id;

        public ScriptableObjectWithId()
        {
            ScriptableObjectProvider.Add(this);
        }
    }
}

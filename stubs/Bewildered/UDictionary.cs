// Stand-in for Bewildered's UDictionary (serializable dictionary asset): a Dictionary that the
// inspector can fill.
using System;
using System.Collections.Generic;

namespace Bewildered
{
    [Serializable]
    public class UDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}

/*
 * Supplies the fixed list of input category ids that the AbstractControllerMaps base uses.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleInput;

namespace _scripts._input
{
    public class ControllerMaps : AbstractControllerMaps
    {
        protected override List<int> ProvideAllCategories()
        {
            return new List<int>
            {
                0,
                3, 
                5,
                6
            };
        }
    }
}

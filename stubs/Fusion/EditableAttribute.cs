// Stand-in for Photon Fusion (outside library): an inspector mark; it does nothing here.
using System;

namespace Fusion
{
    public class EditableAttribute : Attribute
    {
        public EditableAttribute(bool editable = true)
        {
        }
    }
}

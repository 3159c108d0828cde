/*
 * Serializable holder of two public strings: RNoPartComplete and ID.
 */
using System;

namespace GEABreader.BindingModel
{
    [Serializable()]
    public class ColorMappingKeys
    {
        public string RNoPartComplete;
        public string ID;
    }
}

/*
 * A class with only an empty constructor, holding no state or behavior.
 */
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.LayerManager;

namespace acObjectExtensions.acObjectExtensions
{
    class LineWeigth
    {
        public LineWeigth()
        {
        }
    }
}

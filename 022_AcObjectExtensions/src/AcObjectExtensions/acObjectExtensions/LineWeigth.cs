/*
 * Declares an internal class LineWeigth that has only an empty parameterless constructor.
 */
namespace acObjectExtensions.acObjectExtensions
{
    class LineWeigth
    {
        public LineWeigth()
        { }
    }
}

/*
 * Holds an empty public class named like its namespace.
 */
namespace frmsExtensions
{
    public class frmsExtensions
    {
    }
}

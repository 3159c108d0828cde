/*
 * Names the type codes used for LISP values and extended data. Its short base type matches
 * TypedValue.TypeCode, so members cast directly.
 */
namespace AcObjectExtensions
{
    public enum LispDataTypeXRecord : short
    {
        T_atom = 5021,
        Nil = 5019,
        ListBegin = 5016,
        ListEnd = 5017,
        DottedPair = 5018,
        Int16 = 5003,
        Text = 1000,
        Double = 1040,
        Int32 = 1070,
        ObjetcId = 1005,
        Point2D = 1010,
        Point3D = 1011,
        LayerName = 1003,
        String = 1,
    }
}

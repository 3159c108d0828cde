namespace AcObjectExtensions
{
    using System;

    /// <summary>
    /// Defines a set of data types used by AutoCAD Xrecords. When an Xrecord 
    /// is list lisp, each piece of data within the list is preceded by a 
    /// datatype code. These datatypes are enumerated in this class.
    /// </summary>
    public enum LispDataTypeXRecord : short
    {
        /// <summary>
        /// Lisp T atom. <c>(assoc 5021 '((5021 . T)))</c> => <c>T</c>
        /// </summary>
        T_atom = 5021,

        /// <summary>
        /// Lisp Nil atom. <c>(assoc 5019 '((5019 . nil)))</c> => <c>NIL</c>
        /// </summary>
        Nil = 5019,

        /// <summary>
        /// Left parenthesis. <c>(assoc 5016 '((5016 . 1)))</c> => <c>(5016 . 1)</c>
        /// </summary>
        ListBegin = 5016,

        /// <summary>
        /// Right parenthesis. <c>(assoc 5017 '((5017 . 2)))</c> => <c>(5017 . 2)</c>
        /// </summary>
        ListEnd = 5017,

        /// <summary>
        /// Shorthand that used for dotted string pairs, or manually constructed
        /// lists that have missing parenthesis and need to have this code 
        /// substituted. Should be ignored in almost all usages and you should
        /// not have to worry about seeing this in a dotted pair.
        /// </summary>
        DottedPair = 5018,

        /// <summary>
        /// 16-bit signed integer (short integer). A short is 2 bytes in .NET, 
        /// and its value can range from -32,768 to 32,767. A 16-bit signed 
        /// integer has an equivalent range. Example: <c>(assoc 5003 '((5003 . 4)))</c> 
        /// => <c>(5003 . 4)</c>
        /// </summary>
        Int16 = 5003,

        /// <summary>
        /// Text string (255 characters max.). Example: <c>(assoc 1000
        /// '((1000 . "Hello")))</c> => <c>(1000 . Hello)</c>
        /// </summary>
        Text = 1000,

        /// <summary>
        /// Floating-point number. Example: <c>(assoc 1040 '((1040 . 3.14)))</c> 
        /// => <c>(1040 . 3.14)</c>
        /// </summary>
        Double = 1040,

        /// <summary>
        /// 32-bit signed (long) integer Example: <c>(assoc 1070 '((1070 . 42)))</c> 
        /// => <c>(1070 . 42)</c>
        /// </summary>
        Int32 = 1070,

        /// <summary>
        /// Entity handle name, in text form Example: <c>(assoc 1005 '((1005 . "A8F")))</c> 
        /// => <c>(1005 . "A8F")</c>
        /// </summary>
        ObjetcId = 1005,

        /// <summary>
        /// 2-D point (x and y coordinates) in UCS form. The first 2-D point 
        /// will have the group code 1010; subsequent 2-D points will have increments
        /// of 10 (for example, 1020 and 1030). Example: <c>(assoc 1010 '((1010 . 
        /// (5.0 3.14159))))</c> => <c>(1010 5.0 3.14159)</c>
        /// </summary>
        Point2D = 1010,

        /// <summary>
        /// 3-D point (x, y, and z coordinates) in UCS form. The first 3-D point 
        /// will have the group code 1011; subsequent 3-D points will have increments
        /// of 10 (for example, 1021 and 1031). Example: <c>(assoc 1011 '((1011 . 
        /// (5.0 3.14159 2.0))))</c> => <c>(1011 5.0 3.14159 2.0)</c>
        /// </summary>
        Point3D = 1011,

        /// <summary>
        /// Symbol table name, in text form Example: <c>(assoc 1003 '((1003 .
        /// "MyLayerName")))</c> => <c>(1003 . "MyLayerName")</c>
        /// </summary>
        LayerName = 1003,

        /// <summary>
        /// This string type does not have a special group code like the 
        /// other types are defined. This is a string example. This string probably
        /// will only appear when specifically transforming specific xrecoded 
        /// data with lisp functions for working with data, and then the string 
        /// group codes would be removed manually before writing the xrecord.
        /// When retrieving the data from the xrecords it is unlikely you need
        /// to worry about seeing this datatype code.
        /// </summary>
        String = 1
    }
}

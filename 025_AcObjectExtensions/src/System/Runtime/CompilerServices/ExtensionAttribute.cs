/*
 * Declares the attribute that C# extension methods rely on, for target frameworks that lack it.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(System.AttributeTargets.Assembly |
                             System.AttributeTargets.Class |
                             System.AttributeTargets.Method)]
    public sealed class ExtensionAttribute : Attribute { }
}

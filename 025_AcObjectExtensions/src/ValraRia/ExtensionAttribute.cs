using System;

namespace ValraRia
{
    [AttributeUsage(System.AttributeTargets.Assembly |
                             System.AttributeTargets.Class |
                             System.AttributeTargets.Method)]
    public sealed class ExtensionAttribute : Attribute { }
}

/*
 * Declares the attribute the C# compiler uses to mark extension methods.
 */
using System;
using System.IO.Compression;

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
  public sealed class ExtensionAttribute : Attribute
  {
  }
}

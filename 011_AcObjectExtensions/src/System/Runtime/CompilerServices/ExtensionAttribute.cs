/*
 * Declares the attribute type the compiler uses to mark the extension methods with `this`
 * parameters in these files.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace System.Runtime.CompilerServices
{
	[global::System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Method)]
	public sealed class ExtensionAttribute : System.Attribute
	{
		public ExtensionAttribute() { }
	}
}

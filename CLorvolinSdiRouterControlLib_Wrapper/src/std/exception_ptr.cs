/*
 * Mirrors a native exception_ptr as an opaque 16-byte struct, and hands its copy and destroy steps
 * to NativeModule.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct exception_ptr
	{
		/// <summary>
		/// Only 8 bytes are declared, and the StructLayout Size pads the struct to 16.
		/// </summary>
		private long storage;

		[SpecialName]
		public unsafe static void CopyConstruct(exception_ptr* target, exception_ptr* source)
		{
			NativeModule.__ExceptionPtrCopy(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(exception_ptr* target)
		{
			NativeModule.__ExceptionPtrDestroy(target);
		}
	}
}

using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

/*Wrapper for C++/CLI class(es) / function(s)...*/
public partial class CPluginCheckLib_Wrapper : IDisposable
{
	private unsafe CPluginCheckLib* m_pCPluginCheckLib;

	public unsafe CPluginCheckLib_Wrapper()
	{
		var local = (CPluginCheckLib*)CreateCPluginCheckLib();
		bool initialized = false;
		try
		{
			if (local != null)
			{
				m_pCPluginCheckLib = InitCPluginCheckLib((CPluginCheckLib*)local);
			}
			else
			{
				m_pCPluginCheckLib = (CPluginCheckLib*)null;
			}
			initialized = true;
		}
		finally
		{
			if (!initialized)
			{
				// Runs only when InitCPluginCheckLib throws, so the created object is freed and a
				// failed constructor leaks nothing.
				DeleteCPluginCheckLib((void*)local);
			}
		}
	}

	private unsafe void ReleaseNative()
	{
		CPluginCheckLib* native = m_pCPluginCheckLib;
		if (native != null)
		{
			// Teardown runs before the memory is freed; in the other order it would act on freed
			// memory.
			DestroyCPluginCheckLib(native);
			DeleteCPluginCheckLib((void*)native);
			// Clearing the field makes a second Dispose call do nothing.
			m_pCPluginCheckLib = (CPluginCheckLib*)null;
		}
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		ReleaseNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
	private int hw;
}

/// <summary>
/// Size sets 16 bytes, so the 8-byte field is padded to that size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _EVENT_DATA_DESCRIPTOR
{
	private long hr;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _EVENT_DESCRIPTOR
{
	private long hx;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _iobuf
{
	private long go;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OpaqueHandle
{
	private long hp;
}

/*
 * Wraps one native CPluginCheckLib object. The constructor creates and initializes it, and Dispose
 * tears it down. The pointer field is the only state.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public partial class CPluginCheckLib_Wrapper : IDisposable
{
	/// <summary>
	/// Holds the pointer returned by InitCPluginCheckLib. It is null when creation returned null or
	/// after ReleaseNative has run.
	/// </summary>
	private unsafe CPluginCheckLib* m_pCPluginCheckLib;

	public unsafe CPluginCheckLib_Wrapper()
	{
		CPluginCheckLib* created = (CPluginCheckLib*)CreateCPluginCheckLib();
		bool initialized = false;
		try
		{
			if (created != null)
			{
				m_pCPluginCheckLib = InitCPluginCheckLib(created);
			}
			else
			{
				m_pCPluginCheckLib = null;
			}
			// The flag is set only after the assignment succeeds, so the finally block deletes the
			// created object only when InitCPluginCheckLib throws.
			initialized = true;
		}
		finally
		{
			if (!initialized)
			{
				DeleteCPluginCheckLib(created);
			}
		}
	}

	private unsafe void ReleaseNative()
	{
		CPluginCheckLib* native = m_pCPluginCheckLib;
		if (native != null)
		{
			// Destroy runs before delete. Nulling the field afterwards makes repeated Dispose
			// calls do nothing.
			DestroyCPluginCheckLib(native);
			DeleteCPluginCheckLib(native);
			m_pCPluginCheckLib = null;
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

/// <summary>
/// These opaque structs only reserve the byte size given in their layout attribute.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
	private int storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _EVENT_DATA_DESCRIPTOR
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _EVENT_DESCRIPTOR
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _iobuf
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OpaqueHandle
{
	private long storage;
}

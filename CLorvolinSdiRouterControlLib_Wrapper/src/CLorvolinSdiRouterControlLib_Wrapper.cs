/*
 * Wraps a native router-control object. The constructor allocates 8 bytes through NativeModule and
 * constructs the object in place, and each public method passes the stored pointer to a matching
 * NativeModule call. While the pointer is null, those methods return -2147467259 without calling
 * native code. Dispose destructs and frees the object, then clears the pointer, so any later call
 * takes the null path.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

public class CLorvolinSdiRouterControlLib_Wrapper : IDisposable
{
	private unsafe CLorvolinSdiRouterControlLib* m_pCRouterControlLib;

	public unsafe CLorvolinSdiRouterControlLib_Wrapper()
	{
		// If allocation yields null, construction is skipped and the stored pointer stays null.
		CLorvolinSdiRouterControlLib* memory = (CLorvolinSdiRouterControlLib*)NativeModule.New(8uL);
		CLorvolinSdiRouterControlLib* native;
		// constructed turns true only after construction returns, so if ConstructRouterLib throws, the
		// finally block frees the 8-byte allocation.
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				native = NativeModule.ConstructRouterLib(memory);
			}
			else
			{
				native = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NativeModule.Delete(memory, 8uL);
			}
		}
		m_pCRouterControlLib = native;
	}

	private void Destroy()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		CLorvolinSdiRouterControlLib* native = m_pCRouterControlLib;
		if (native != null)
		{
			NativeModule.DestructRouterLib(native);
			// The destructor runs before Delete so the object is torn down while its memory is
			// still allocated.
			NativeModule.Delete(native, 8uL);
			// Clearing the field makes a repeated Dispose do nothing instead of destructing and
			// freeing the same block twice.
			m_pCRouterControlLib = null;
		}
	}

	public unsafe int Init(sbyte* pIpAddress, int httpPort)
	{
		CLorvolinSdiRouterControlLib* native = m_pCRouterControlLib;
		if (native == null)
		{
			return -2147467259;
		}
		return NativeModule.RouterLibInit(native, pIpAddress, httpPort);
	}

	public unsafe int GetSdiRouterInfo(int* pInputChNoMax, int* pOutputChNoMax)
	{
		CLorvolinSdiRouterControlLib* native = m_pCRouterControlLib;
		if (native == null)
		{
			return -2147467259;
		}
		return NativeModule.RouterLibGetSdiRouterInfo(native, pInputChNoMax, pOutputChNoMax);
	}

	public unsafe int SelectChannel(int InputChannel, int OutputChannel)
	{
		CLorvolinSdiRouterControlLib* native = m_pCRouterControlLib;
		if (native == null)
		{
			return -2147467259;
		}
		return NativeModule.RouterLibSelectChannel(native, InputChannel, OutputChannel);
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseNative();
			return;
		}
		ReleaseNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

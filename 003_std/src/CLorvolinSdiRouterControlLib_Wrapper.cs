using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using StdCallAttribute = System.Runtime.InteropServices.CallingConvention;

public class CLorvolinSdiRouterControlLib_Wrapper : IDisposable
{
	private unsafe CLorvolinSdiRouterControlLib* m_pCRouterControlLib;

	public unsafe CLorvolinSdiRouterControlLib_Wrapper()
	{
		CLorvolinSdiRouterControlLib* ptr = (CLorvolinSdiRouterControlLib*)NativeModule.New(8uL);
		CLorvolinSdiRouterControlLib* result;
		// flag turns true only after construction returns, so if ConstructRouterLib throws, the
		// finally block frees the 8-byte allocation.
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result = NativeModule.ConstructRouterLib(ptr);
			}
			else
			{
				// A failed allocation leaves the pointer null, so later calls return their failure
				// values without reaching native code.
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				NativeModule.Delete((void*)ptr, 8uL);
			}
		}
		m_pCRouterControlLib = result;
	}

	private void Destroy()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		CLorvolinSdiRouterControlLib* ptr;
		CLorvolinSdiRouterControlLib* ptr2 = m_pCRouterControlLib;
		if (ptr2 != null)
		{
			ptr = ptr2;
			NativeModule.DestructRouterLib(ptr);
			NativeModule.Delete((void*)ptr, 8uL);
			// Clearing the pointer makes repeated releases do nothing and keeps later calls off
			// freed memory.
			m_pCRouterControlLib = null;
		}
	}

	public unsafe int Init(sbyte* pIpAddress, int httpPort)
	{
		CLorvolinSdiRouterControlLib* ptr = m_pCRouterControlLib;
		if (ptr == null)
		{
			return -2147467259;
		}
		return NativeModule.RouterLibInit(ptr, pIpAddress, httpPort);
	}

	public unsafe int GetSdiRouterInfo(int* pInputChNoMax, int* pOutputChNoMax)
	{
		CLorvolinSdiRouterControlLib* ptr = m_pCRouterControlLib;
		if (ptr == null)
		{
			return -2147467259;
		}
		return NativeModule.RouterLibGetSdiRouterInfo(ptr, pInputChNoMax, pOutputChNoMax);
	}

	public unsafe int SelectChannel(int InputChannel, int OutputChannel)
	{
		CLorvolinSdiRouterControlLib* ptr = m_pCRouterControlLib;
		if (ptr == null)
		{
			return -2147467259;
		}
		return NativeModule.RouterLibSelectChannel(ptr, InputChannel, OutputChannel);
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches release the native object, whatever disposing says.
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

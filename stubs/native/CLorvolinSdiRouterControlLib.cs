// Stands in for the native side of the SDI router library behind CLorvolinSdiRouterControlLib_Wrapper
// (NativeModule and the CLorvolinSdiRouterControlLib struct): an in-memory 16 x 16 router that keeps
// its address and the input routed to each output.
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

/// <summary>
/// Keys a router record by each constructed object pointer in a locked, shared dictionary. Info and
/// channel calls return E_FAIL until RouterLibInit accepts a parseable IP address and a port from 1
/// to 65535. A selection stores the input at index output, so slot 0 stays unused.
/// </summary>
internal struct CLorvolinSdiRouterControlLib
{
}

internal static unsafe class NativeModule
{
    private const int CHANNEL_COUNT = 16;
    private const int E_FAIL = -2147467259;
    private const int E_INVALIDARG = -2147024809;

    private class Router
    {
        public string Ip;
        public int Port;
        public int[] Routes = new int[CHANNEL_COUNT + 1];
    }

    private static readonly Dictionary<IntPtr, Router> routers = new Dictionary<IntPtr, Router>();

    private static Router Get(CLorvolinSdiRouterControlLib* p)
    {
        lock (routers)
        {
            return routers[(IntPtr)p];
        }
    }

    internal static void* New(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void Delete(void* p, ulong size)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    internal static CLorvolinSdiRouterControlLib* ConstructRouterLib(CLorvolinSdiRouterControlLib* p)
    {
        lock (routers)
        {
            routers[(IntPtr)p] = new Router();
        }
        return p;
    }

    internal static void DestructRouterLib(CLorvolinSdiRouterControlLib* p)
    {
        lock (routers)
        {
            routers.Remove((IntPtr)p);
        }
    }

    internal static int RouterLibInit(CLorvolinSdiRouterControlLib* p, sbyte* ip, int port)
    {
        string address = ip == null ? null : Marshal.PtrToStringAnsi((IntPtr)ip);
        IPAddress parsed;
        if (!IPAddress.TryParse(address ?? "", out parsed) || port <= 0 || port > 65535)
        {
            return E_INVALIDARG;
        }
        Router router = Get(p);
        router.Ip = address;
        router.Port = port;
        return 0;
    }

    internal static int RouterLibGetSdiRouterInfo(CLorvolinSdiRouterControlLib* p, int* inputMax, int* outputMax)
    {
        if (Get(p).Ip == null)
        {
            return E_FAIL;
        }
        *inputMax = CHANNEL_COUNT;
        *outputMax = CHANNEL_COUNT;
        return 0;
    }

    // Channels are numbered from 1.
    internal static int RouterLibSelectChannel(CLorvolinSdiRouterControlLib* p, int input, int output)
    {
        Router router = Get(p);
        if (router.Ip == null)
        {
            return E_FAIL;
        }
        if (input < 1 || input > CHANNEL_COUNT || output < 1 || output > CHANNEL_COUNT)
        {
            return E_INVALIDARG;
        }
        router.Routes[output] = input;
        return 0;
    }

    internal static void __ExceptionPtrCopy(void* target, void* source)
    {
        Buffer.MemoryCopy(source, target, 16, 16);
    }

    internal static void __ExceptionPtrDestroy(void* target)
    {
        *(long*)target = 0;
        *((long*)target + 1) = 0;
    }
}

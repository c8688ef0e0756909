// Stands in for the native side of the plug-in check library: the other half of the partial class
// CPluginCheckLib_Wrapper and the CPluginCheckLib struct. The object only records that it was
// initialised.
using System.Runtime.InteropServices;

internal struct CPluginCheckLib
{
    public int initialized;
}

public partial class CPluginCheckLib_Wrapper
{
    private static unsafe void* CreateCPluginCheckLib()
    {
        void* p = (void*)Marshal.AllocHGlobal(sizeof(CPluginCheckLib));
        ((CPluginCheckLib*)p)->initialized = 0;
        return p;
    }

    private static unsafe CPluginCheckLib* InitCPluginCheckLib(CPluginCheckLib* p)
    {
        p->initialized = 1;
        return p;
    }

    private static unsafe void DestroyCPluginCheckLib(CPluginCheckLib* p)
    {
        p->initialized = 0;
    }

    private static unsafe void DeleteCPluginCheckLib(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((System.IntPtr)p);
        }
    }
}

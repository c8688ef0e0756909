// Stand-in for the HD video-conference unit library wrapper: an in-memory unit with a small
// address book that keeps the invited members until they are dropped. 0 = success.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public unsafe class HdvcLib_Wrapper : IDisposable
{
    private const int NotInitialized = -1;
    private const int BadParameter = -2;
    private const int NameSize = 50;
    private const int IpSize = 20;
    private const int AddressCount = 100;
    private const int InviteCount = 20;
    private const int AddressBookEntries = 5;
    private const int NonBusy = 0;
    private const int DuringCall = 3;
    private static readonly string[] Modes = { "pc", "subcamera", "maincamera", "fullscreen", "layout", "volumeup", "volumedown", "zoomup", "zoomdown", "mute" };

    private bool initialized;
    private string ipAddress;
    private int portNo;
    private string login;
    private string password;
    private string[] members = new string[0];
    private string remoteControllerMode;

    public int Init(sbyte* ip, int port, sbyte* login, sbyte* password)
    {
        IPAddress address;
        string ipText = new string(ip);
        if (!IPAddress.TryParse(ipText, out address)) return BadParameter;
        ipAddress = ipText;
        portNo = port;
        this.login = new string(login);
        this.password = new string(password);
        initialized = true;
        return 0;
    }

    /// <summary>
    /// DuringCall (3) for an address in the current call, NonBusy (0) otherwise.
    /// </summary>
    public int HdvcCmdGetConfInfo(int* state, sbyte* ip)
    {
        *state = NonBusy;
        if (!initialized) return NotInitialized;
        if (Array.IndexOf(members, new string(ip)) >= 0) *state = DuringCall;
        return 0;
    }

    /// <summary>
    /// Fills 100 name slots of 50 bytes and 100 address slots of 20 bytes, UTF-8, NUL-padded.
    /// </summary>
    public int HdvcCmdGetAddress(sbyte* names, sbyte* ips)
    {
        if (!initialized) return NotInitialized;
        for (int i = 0; i < AddressCount; i++)
        {
            bool used = i < AddressBookEntries;
            WriteSlot(names + i * NameSize, NameSize, used ? "Room " + (i + 1) : "");
            WriteSlot(ips + i * IpSize, IpSize, used ? "127.0.0." + (i + 11) : "");
        }
        return 0;
    }

    /// <summary>
    /// Starts a call with the addresses in a 400-byte block of 20-byte slots, up to the first
    /// empty slot.
    /// </summary>
    public int HdvcCmdSetInviteMember(sbyte* ips)
    {
        if (!initialized) return NotInitialized;
        var list = new List<string>();
        for (int i = 0; i < InviteCount; i++)
        {
            string ip = ReadSlot(ips + i * IpSize, IpSize);
            if (ip.Length == 0) break;
            list.Add(ip);
        }
        if (list.Count == 0) return BadParameter;
        members = list.ToArray();
        return 0;
    }

    public int HdvcCmdSetDropMember()
    {
        if (!initialized) return NotInitialized;
        members = new string[0];
        return 0;
    }

    /// <summary>
    /// Presses a remote-controller key, given by its mode name (pc, subcamera, ..., mute).
    /// </summary>
    public int HdvcCmdSetRemoteControllerEmulation(sbyte* mode)
    {
        if (!initialized) return NotInitialized;
        string name = new string(mode);
        if (Array.IndexOf(Modes, name) < 0) return BadParameter;
        remoteControllerMode = name;
        return 0;
    }

    /// <summary>
    /// Ends the session and the call; commands fail until Init is called again.
    /// </summary>
    public void Clear()
    {
        initialized = false;
        members = new string[0];
    }

    public void Dispose()
    {
        Clear();
    }

    private static void WriteSlot(sbyte* slot, int size, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        for (int i = 0; i < size; i++) slot[i] = i < bytes.Length && i < size - 1 ? (sbyte)bytes[i] : (sbyte)0;
    }

    private static string ReadSlot(sbyte* slot, int size)
    {
        int length = 0;
        while (length < size && slot[length] != 0) length++;
        return Encoding.ASCII.GetString((byte*)slot, length);
    }
}

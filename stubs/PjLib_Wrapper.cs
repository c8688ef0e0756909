// Stand-in for the projector control library wrapper: an in-memory projector that keeps what it
// is set (power, AV mute, input) and returns it on the matching get. 0 = success.
using System;
using System.Net;
using System.Text;

public unsafe class PjLib_Wrapper : IDisposable
{
    private const int NotInitialized = -1;
    private const int BadParameter = -2;
    private const string ModelName = "PJ-STANDIN";

    private bool initialized;
    private string ipAddress;
    private int portNo;
    private string login;
    private string password;
    private int power;          // 0 off, 1 standby, 2 on
    private int avMute;         // 0 off, 1 on
    private int input = 30;     // 10/11/12 VGA1..3, 20 DVI, 30 HDMI
    private double lightHours = 1000;
    private DateTime onSince;

    public int Init(sbyte* ip, ushort port, sbyte* login, sbyte* password)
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

    public int PjCmdGetPower(int* value)
    {
        if (!initialized) return NotInitialized;
        *value = power;
        return 0;
    }

    public int PjCmdGetAvMute(int* value)
    {
        if (!initialized) return NotInitialized;
        *value = avMute;
        return 0;
    }

    public int PjCmdGetInput(int* value)
    {
        if (!initialized) return NotInitialized;
        *value = input;
        return 0;
    }

    /// <summary>
    /// Lamp hours: counts up while the power is on.
    /// </summary>
    public int PjCmdGetLightRuntime(int* value)
    {
        if (!initialized) return NotInitialized;
        double hours = lightHours;
        if (power == 2) hours += (DateTime.Now - onSince).TotalHours;
        *value = (int)hours;
        return 0;
    }

    /// <summary>
    /// Fills a 32-byte buffer with the NUL-terminated model name.
    /// </summary>
    public int PjCmdGetModelName(sbyte* name)
    {
        if (!initialized) return NotInitialized;
        byte[] bytes = Encoding.ASCII.GetBytes(ModelName);
        for (int i = 0; i < 32; i++) name[i] = i < bytes.Length ? (sbyte)bytes[i] : (sbyte)0;
        return 0;
    }

    public int PjCmdSetInput(int value)
    {
        if (!initialized) return NotInitialized;
        if (value != 10 && value != 11 && value != 12 && value != 20 && value != 30) return BadParameter;
        input = value;
        return 0;
    }

    public int PjCmdSetPower(int value)
    {
        if (!initialized) return NotInitialized;
        if (value < 0 || value > 2) return BadParameter;
        if (power == 2 && value != 2) lightHours += (DateTime.Now - onSince).TotalHours;
        if (power != 2 && value == 2) onSince = DateTime.Now;
        power = value;
        return 0;
    }

    public int PjCmdSetAvMute(int value)
    {
        if (!initialized) return NotInitialized;
        if (value != 0 && value != 1) return BadParameter;
        avMute = value;
        return 0;
    }

    /// <summary>
    /// Ends the session; the getters fail until Init is called again.
    /// </summary>
    public void Clear()
    {
        initialized = false;
    }

    public void Dispose()
    {
        Clear();
    }
}

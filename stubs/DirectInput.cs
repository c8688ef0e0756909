// Stand-in for the SharpDX DirectInput joystick library: no device by default; tests may add
// virtual joysticks and set their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpDX.DirectInput
{
    public enum DeviceType
    {
        Joystick = 20,
        Gamepad = 21,
        FirstPerson = 24
    }

    public class DeviceInstance
    {
        public DeviceType Type { get; set; }
        public Guid InstanceGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public string InstanceName { get; set; }
        public string ProductName { get; set; }
    }

    public class JoystickState
    {
        public bool[] Buttons { get; set; } = new bool[128];
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
        public int RotationX { get; set; }
        public int RotationY { get; set; }
        public int RotationZ { get; set; }
        public int[] PointOfViewControllers { get; set; } = new[] { -1, -1, -1, -1 };

        internal JoystickState Copy()
        {
            var copy = (JoystickState)MemberwiseClone();
            copy.Buttons = (bool[])Buttons.Clone();
            copy.PointOfViewControllers = (int[])PointOfViewControllers.Clone();
            return copy;
        }
    }

    public class DirectInput : IDisposable
    {
        private static readonly object devicesLock = new object();
        private static readonly List<DeviceInstance> devices = new List<DeviceInstance>();
        private static readonly Dictionary<Guid, JoystickState> states = new Dictionary<Guid, JoystickState>();

        public IList<DeviceInstance> GetDevices()
        {
            lock (devicesLock) return devices.ToList();
        }

        /// <summary>
        /// Test hook: adds a virtual joystick, centred (axes 32768, hats -1).
        /// </summary>
        public static DeviceInstance AddVirtualJoystick(string name)
        {
            var instance = new DeviceInstance
            {
                Type = DeviceType.Joystick,
                InstanceGuid = Guid.NewGuid(),
                ProductGuid = Guid.NewGuid(),
                InstanceName = name,
                ProductName = name
            };
            var state = new JoystickState { X = 32768, Y = 32768, Z = 32768, RotationX = 32768, RotationY = 32768, RotationZ = 32768 };
            lock (devicesLock)
            {
                devices.Add(instance);
                states[instance.InstanceGuid] = state;
            }
            return instance;
        }

        /// <summary>
        /// Test hook: sets what the next GetCurrentState of that device returns.
        /// </summary>
        public static void SetVirtualState(Guid instanceGuid, JoystickState state)
        {
            lock (devicesLock)
            {
                if (!states.ContainsKey(instanceGuid)) throw new ArgumentException("No such device: " + instanceGuid);
                states[instanceGuid] = state.Copy();
            }
        }

        /// <summary>
        /// Test hook: removes every virtual device; joysticks still open on them report input lost.
        /// </summary>
        public static void ClearVirtualDevices()
        {
            lock (devicesLock)
            {
                devices.Clear();
                states.Clear();
            }
        }

        /// <summary>
        /// This body is empty, while SharpDX's DirectInput releases its native interface when
        /// disposed.
        /// </summary>
        public void Dispose()
        {
        }

        internal static JoystickState ReadState(Guid instanceGuid)
        {
            lock (devicesLock)
            {
                JoystickState state;
                if (!states.TryGetValue(instanceGuid, out state)) throw new InvalidOperationException("DIERR_INPUTLOST: device " + instanceGuid + " is not connected");
                return state.Copy();
            }
        }
    }

    public class Joystick : IDisposable
    {
        private readonly Guid instanceGuid;
        private bool acquired;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            // Errors here are InvalidOperationException with the DirectInput error name in the
            // message, whereas SharpDX throws SharpDXException carrying the failed result code.
            DirectInput.ReadState(instanceGuid);
            this.instanceGuid = instanceGuid;
        }

        public void Acquire()
        {
            DirectInput.ReadState(instanceGuid);
            acquired = true;
        }

        public void Poll()
        {
            if (!acquired) throw new InvalidOperationException("DIERR_NOTACQUIRED");
            DirectInput.ReadState(instanceGuid);
        }

        public JoystickState GetCurrentState()
        {
            if (!acquired) throw new InvalidOperationException("DIERR_NOTACQUIRED");
            return DirectInput.ReadState(instanceGuid);
        }

        /// <summary>
        /// Releases the device; a disposed joystick can no longer be polled.
        /// </summary>
        public void Dispose()
        {
            acquired = false;
        }
    }
}

// Stand-in for the SteamVR plug-in (SteamVR_TrackedObject, SteamVR_Controller) and the two OpenVR types
// that OpenVRTypes.cs declares fields of. No headset stands behind them: the host's part sets each
// controller's Device as the headset would.
using System.Collections.Generic;
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour
{
    public int index;
    public Transform origin;
}

public static class SteamVR_Controller
{
    internal static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();

    public static Device Input(int index) => devices.TryGetValue(index, out var device) ? device : devices[index] = new Device();

    public static class ButtonMask
    {
        public const ulong Trigger = 1, Touchpad = 2, ApplicationMenu = 4;
    }

    public class Device
    {
        public struct Pose { public Vector3 pos; }
        public struct State { public Vector2 rAxis0; }

        // Set by the host's part, as the headset would.
        public ulong pressed, touched;
        public Vector2 axis;
        public Pose transform;
        public Vector3 velocity, angularVelocity;

        ulong nowPressed, nowTouched, wasPressed, wasTouched;
        int frame = -1;

        public State GetState() => new State { rAxis0 = axis };
        public bool GetPressDown(ulong mask)
        {
            Sample();
            return Down(nowPressed, wasPressed, mask);
        }

        public bool GetPressUp(ulong mask)
        {
            Sample();
            return Down(wasPressed, nowPressed, mask);
        }

        public bool GetTouch(ulong mask)
        {
            Sample();
            return (nowTouched & mask) != 0;
        }

        public bool GetTouchDown(ulong mask)
        {
            Sample();
            return Down(nowTouched, wasTouched, mask);
        }

        public bool GetTouchUp(ulong mask)
        {
            Sample();
            return Down(wasTouched, nowTouched, mask);
        }

        static bool Down(ulong now, ulong was, ulong mask) => (now & mask) != 0 && (was & mask) == 0;

        // The first call of a frame moves this frame's buttons to the previous frame's.
        void Sample()
        {
            if (frame != Time.frameCount)
            {
                frame = Time.frameCount;
                (wasPressed, wasTouched, nowPressed, nowTouched) = (nowPressed, nowTouched, pressed, touched);
            }
        }
    }
}

namespace Valve.VR
{
    public enum EVRTrackedCameraFrameType { }
    public struct TrackedDevicePose_t { }
}

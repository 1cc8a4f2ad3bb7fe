// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: enums, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, JoystickButton0 = 330 }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum Space { World = 0, Self = 1 }

    public enum AnimationBlendMode { Blend = 0 }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2 }
}

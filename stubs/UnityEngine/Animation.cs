// Engine stand-in: the legacy Animation component and its WrapMode; clips play nothing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }
}

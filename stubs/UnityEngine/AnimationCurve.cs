// Engine stand-in: AnimationCurve, a value the inspector sets; the game's code reads none of its members yet.
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}

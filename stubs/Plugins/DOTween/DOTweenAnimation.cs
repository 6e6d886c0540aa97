// Plug-in stand-in for DOTween Pro's DOTweenAnimation, the tween set up on a component in the editor: no tween is
// set up here, so playing, restarting and pausing it change nothing.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOPlay()
        {
        }

        public void DOPause()
        {
        }

        public void DORestart()
        {
        }

        public void DORestart(bool fromHere)
        {
        }
    }
}

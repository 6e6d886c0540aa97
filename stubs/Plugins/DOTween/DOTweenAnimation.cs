// Plug-in stand-in for DOTween Pro's DOTweenAnimation, the tween set up on a component in the editor: no tween is
// set up here, so playing and pausing it changes nothing.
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
    }
}

/*
 * Switches every object in m_effectArr on or off together, with one shared active state.
 */
using UnityEngine;

public class UIEffectController : MonoBehaviour
{
    public GameObject[] m_effectArr = null;

    public void SetEffectState( bool state )
    {
        for ( int i = 0; i < m_effectArr.Length; ++i )
        {
            m_effectArr[i].SetActive( state );
        }
    }
}

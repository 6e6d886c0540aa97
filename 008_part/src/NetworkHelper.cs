/*
 * Creates itself on first access and survives scene loads. Once openNet is called, it accumulates
 * frame time, and after three seconds it asks the payment SDK to initialise its operator and then
 * destroys itself.
 */
using ZPStudio;
using UnityEngine;
using DG.Tweening;

public class NetworkHelper : MonoBehaviour
{
    private static NetworkHelper s_instance;

    public static NetworkHelper instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("NetWorkHelper");

                GameObject.DontDestroyOnLoad(go);

                s_instance = go.AddComponent<NetworkHelper>();
            }

            return s_instance;
        }
    }
    private bool m_isNet;
    float m_time = 0;

    public void openNet()
    {
        m_isNet = true;
    }
    public void Update()
    {
        if (m_isNet)
        {
            m_time += Time.deltaTime;
            if (m_time >= 3)
            {
                PaymentManager.instance.paymentSdk.InitOperator();
                m_isNet = false;
                // Destroying the object makes s_instance compare equal to null under Unity's
                // rules, so the next access to instance builds a fresh helper.
                Destroy(gameObject);
            }
           
        }


    }

}

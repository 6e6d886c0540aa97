/*
 * Spawns floating feedback at screen positions: coin gains, crit numbers, enemy numbers and click
 * particles. Each Show method converts the position to world space through the UI camera, takes a
 * copy of a template from GameHelper, parents it under m_transformParent and copies the template's
 * scale. Each Destroy method tweens the object by an offset and then returns it to GameHelper with
 * its template. initBufferPoor prepares the pools beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GameRunTipsUI : MonoBehaviour
{
    public Transform m_transformParent;
    public Text m_textCoinAdd;
    public UnityEngine.Vector3 m_coinAddVec3;
    public float m_coinAddTime;

    public GameRunCrit m_crit;
    public UnityEngine.Vector3 m_coinAddCritVec3;
    public float m_coinAddCritTime;

    public GameObject m_objectClick;

    public Text m_textEnemy;
    public UnityEngine.Vector3 m_EnemyVec3;
    public float m_enemyTime;
    
    public UIModelHelper m_model;
    public void initBufferPoor()
    {
        // Prepares ten copies each of the coin text, crit and click templates. The enemy text
        // template gets no pool here.
        GameHelper.initPoor(m_textCoinAdd.gameObject, 10, false);
        GameHelper.initPoor(m_crit.gameObject, 10, false);
        GameHelper.initPoor(m_objectClick.gameObject, 10, false);
    }
    public void ShowNumberFlyingCrit(int showNumber, Vector3 position)
    {
        // Only runs in the Windows editor; on other platforms nothing is shown.
        if (Application.platform != RuntimePlatform.WindowsEditor) return;
        position = GameRunUI.UICamera.ScreenToWorldPoint(position);
        GameObject go = GameHelper.InstantiateObject(m_crit.gameObject);
        go.transform.SetParent(m_transformParent);
        go.transform.localScale = m_crit.transform.localScale;
        go.transform.position = position;
        GameRunCrit gameRunCrit = go.GetComponent<GameRunCrit>();
        // Positive numbers and zero get a plus sign, so 5 shows "+5", 0 shows "+0" and -3 shows
        // "-3".
        gameRunCrit.init(showNumber >= 0 ? string.Format("+{0}", showNumber) : string.Format("{0}", showNumber));
    }

    public void DestroyCritFlying(Transform tf)
    {
        // Moves the object by a relative offset over the set time. On completion it is returned
        // together with its crit template.
        tf.DOBlendableLocalMoveBy(m_coinAddCritVec3, m_coinAddCritTime)
            .OnComplete(former);
        void former()
        {
            GameHelper.DestroyObject(tf.gameObject, m_crit.gameObject);
        }
    }

    public void ShowNumberEnemy(int showNumber, Vector3 position)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor) return;
        position = GameRunUI.UICamera.ScreenToWorldPoint(position);
        GameObject go = GameHelper.InstantiateObject(m_textEnemy.gameObject);
        go.transform.SetParent(m_transformParent);
        go.transform.localScale = m_textEnemy.transform.localScale;
        go.transform.position = position;
        Text textCoinAdd = go.GetComponent<Text>();
        textCoinAdd.text = showNumber >= 0 ? string.Format("+{0}", showNumber) : string.Format("{0}", showNumber);
        Animator anim = go.GetComponent<Animator>();
        anim.Play(0);
    }

    public void DestroyEnemy(Transform tf)
    {
        // The enemy number drifts by m_EnemyVec3 and is then handed back with the enemy text
        // template.
        tf.DOBlendableLocalMoveBy(m_EnemyVec3, m_enemyTime)
            .OnComplete(former);
        void former()
        {
            GameHelper.DestroyObject(tf.gameObject, m_textEnemy.gameObject);
        }
    }

    public void ShowNumberFlying(int showNumber, Vector3 positon)
    {
        positon = GameRunUI.UICamera.ScreenToWorldPoint(positon);
        Text textCoinAdd = GameHelper.InstantiateObject(m_textCoinAdd.gameObject).GetComponent<Text>();
        textCoinAdd.transform.SetParent(m_transformParent);
        textCoinAdd.text = showNumber >= 0 ? string.Format("+{0}", showNumber) : string.Format("{0}", showNumber);
        textCoinAdd.transform.localScale = m_textCoinAdd.transform.localScale;
        textCoinAdd.transform.position = positon;
        Animator anim = textCoinAdd.GetComponent<Animator>();
        anim.Play(0);
    }
    public void DestroyCoinAdd(Transform tf)
    {
        // The coin text drifts by m_coinAddVec3 and is then handed back with the coin text
        // template.
        tf.DOBlendableLocalMoveBy(m_coinAddVec3, m_coinAddTime)
            .OnComplete(former);
        void former()
        {
            GameHelper.DestroyObject(tf.gameObject, m_textCoinAdd.gameObject);
        }
    }
    /// <summary>
    /// Keeps the longest particle duration seen across all calls and never shrinks. It starts at
    /// -1.
    /// </summary>
    float m_timeClick = -1;
    public void ShowClick(Vector3 position)
    {
        position = GameRunUI.UICamera.ScreenToWorldPoint(position);
        GameObject goClick = GameHelper.InstantiateObject(m_objectClick);
        goClick.transform.SetParent(m_transformParent);
        goClick.transform.position = position;
        goClick.transform.localScale = m_objectClick.transform.localScale;
        ParticleSystem[] particleSystemArray = goClick.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSystemIt in particleSystemArray)
        {
            particleSystemIt.Play();
            if (m_timeClick < particleSystemIt.duration)
            {
                m_timeClick = particleSystemIt.duration;
            }
        }
        // The click effect is removed after the longest known particle duration, so its particles
        // can finish.
        GameHelper.DestroyObject(goClick, m_objectClick, m_timeClick);
    }
}

/*
 * Drives a collectible box that spins and bobs while on camera; any trigger contact counts it
 * through ItemDropMgr, signals the run UI when a UI manager exists, hides it and adds 100 score.
 */
using UnityEngine;

public class TresureBox : MonoBehaviour
{
    Transform Self;
    public float Speed = 200.0f;
    Vector3 TempPos;
    float SpeedTemp;

    public AnimationCurve WaterClip;

    float h;
    bool startMagnet;
    bool canBeMagnet;

    private Keyframe[] ks;
    private bool damping = false;
    public Vector3 startUpPos;

    void Awake()
    {
        Self = this.transform;
    }

    public void Init()
    {
        Self = this.transform;
        TempPos = Self.localPosition;
    }

    void Update()
    {
        Self.Rotate(Self.forward * Time.deltaTime * Speed, Space.World);
        // Sampling at time plus world x+z puts boxes at different spots out of phase; Init must
        // run first to record the base height.
        Self.localPosition = new Vector3(Self.localPosition.x, WaterClip.Evaluate(Time.time + (Self.position.z + Self.position.x)) * 0.3f + h + TempPos.y, Self.localPosition.z);  //加上初始高度，否则宝箱不会上下飘并会掉到地面下
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnBecameInvisible()
    {
        this.enabled = false;
    }

    [ContextMenu ("GetCurve")]
    void GetCurve()
    {
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe((float)i / 4.0f, Mathf.Sin(Mathf.PI * 0.5f * i) * 0.5f);
        }
        WaterClip = new AnimationCurve(ks);
        WaterClip.preWrapMode = WrapMode.PingPong;
        WaterClip.postWrapMode = WrapMode.PingPong;
        // Keys at times 0, 0.25, 0.5, 0.75, 1 hold 0, 0.5, ~0, -0.5, ~0; removing the middle
        // leaves one ping-ponged wave.
        WaterClip.RemoveKey(2);
    }

    void OnTriggerEnter(Collider player)
    {
        ItemDropMgr.AddBox();
        if (UIManager.instance != null)
            GameRunUI.instance.SendMessage("PlayBoxAni");
        gameObject.SetActive(false);
        DynamicData.RunScore += 100;
    }
}

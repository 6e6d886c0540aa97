/*
 * Boot loading screen. Awake initializes the game managers in a fixed order. Start launches a
 * coroutine that loads scene index 1 with activation held back. The bar steps toward the real
 * progress by m_loadSpeed percent per frame up to 90%, then runs on to 100. The coroutine then
 * allows activation, runs the post-load setup, and destroys this object. With m_loadSpeed 2, the
 * bar takes at least 50 frames from 0 to full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingGameUI : MonoBehaviour
{

    public Slider slider;
    private AsyncOperation async;
    float uptime;

    public Transform m_lightImage;
    public Vector3 m_startPos;
    public Vector3 m_endPos;
    public int m_loadSpeed = 2;   
    public float delay = 1.0f;

    static Vector2 _rect = Vector2.zero;
    static Vector2 s_rect
    {
        get
        {
            if (_rect == Vector2.zero)
            {
                _rect = (UIManager.instance.transform as RectTransform).sizeDelta;
            }
            return _rect;
        }
    }

    void Awake()
    {
        GameDataManager.Initialize();
        ModelLevelUIController.ModelLevelImpl = new RowingModelLevelInterface();
        VIPManager.mInf = AdditionManager.instance;
        PlayerManager.instance.Init();
        VIPManagerY.instance.Init();
        LevelManager.instance.Init();
        ImageShareManager.instance.Init();
        EquipmentManage.instance.setCurEquipmentItemID(EquipmentManage.instance.getCurEquipmentItemID());
        BackpackManager.instance.setCurBackpackItemID(BackpackManager.instance.getCurBackpackItemID());
        ModelLevelManager.instance.Initialize();
    }
    void Start()
    {
        slider.value = 0;
        uptime = 0;
        DevieceLogManager.instance.SendEnterGameStep();
        StartCoroutine(loadScene());

        RectTransform r = transform as RectTransform;
        if (r != null)
        {
            r.sizeDelta = s_rect;
        }
    }

    IEnumerator loadScene()
    {
        DevieceLogManager.instance.SendLoadingStart();
        async = Application.LoadLevelAsync(1);
        // While activation is held, Unity stops progress at 0.9, which is why the loop below waits
        // for 0.9 rather than 1.
        async.allowSceneActivation = false;
        int displayProgress = 0;
        int toProgress = 0;

        while (async.progress < 0.9f)
        {
            toProgress = (int)(async.progress * 100);
            // The last step can pass the target, for example to 102 with speed 3. Slider.value
            // clamps to its range and Vector3.Lerp clamps t, so the bar stops at full.
            while (displayProgress < toProgress)
            {
                displayProgress += m_loadSpeed;
                SetProgress(displayProgress / 100.0f);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        toProgress = 100;
        while (displayProgress < toProgress)
        {
            displayProgress += m_loadSpeed;
            SetProgress(displayProgress / 100.0f);
            yield return new WaitForEndOfFrame();
        }

        // Activation is released only after the bar has been drawn at 100.
        async.allowSceneActivation = true;
        OnGameLoaded();
        Destroy(gameObject);
    }

    void OnGameLoaded()
    {
        DevieceLogManager.instance.SendLoadingFinish();

        UIManager.instance.PrefarePanel("UIMain");
        UIManager.instance.PrefarePanel("UIModelShow");

        MusicManager.instance.PlaySlogen();

        SelectModelUI.Show();

        if (PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            PaymentManager.instance.paymentSdk.InitOperator();
            if (!SevenDayRewardUI.GetIsGetReward())
            {
                SevenDayRewardUI.Show();
            }
        }
        else
        {
            UINetworkLink.Show();
        }
    }

    public void SetProgress(float p)
    {
        slider.value = p;
        m_lightImage.transform.localPosition = Vector3.Lerp(m_startPos, m_endPos, p);
    }
}

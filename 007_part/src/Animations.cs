/*
 * Drives a legacy Animation component from one integer, PlayAnimID, by giving each clip group an
 * ID range: CG starts at -10, Idles at 1, Other at 11, Beaten at 21 and Die at 31. Each Update
 * first reads every clip's normalized time, which sets AnimID to the playing clip's ID and may
 * reset PlayAnimID or destroy the object, then crossfades to the clip that PlayAnimID selects. The
 * *_Anim methods only change PlayAnimID and health, so their effect appears on the next Update.
 * Start must run first, because it caches Self and applies each clip's wrap mode.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class Animations : MonoBehaviour
{
    Animation Self;
    public int PlayAnimID;

//===================騎乘動畫=========================

    [System.Serializable]
    public class AnimClip
    {
        public string Name;
        public AnimationClip clip;
        public bool ifNor;
        public float norTime;
        public bool ifDestroy;
        public float speed = 1;
        public WrapMode wrapMode = WrapMode.ClampForever;
    }
    public AnimClip[] CG;
//=================非戰鬥動作時間：基礎、輕舉重物=============================
    public float IdleTime = 1;
    public AnimClip[] Idles;

//===================其他動作=========================
    public AnimClip[] Other;
//===================暈眩時間=========================
    public AnimClip[] Down;
    public AnimClip[] Beaten;
    public AnimClip[] Die;

    public int AnimID;
    //AnimID：1 every state //0.4 speed
    //11~13：other          //0.2
    //21~29：every state    //0.1
    //31：die               //0.1

    private float HealthyValueT;            //初始血量
    public float HealthyValue = 3;          //bloodstate
    public playerStates PlayerState;
    public Healthy healthy;
    bool hasDistroy = false;

    void Start ()
    {
        Self = GetComponent<Animation>();

        wrapModeSet(Self, CG);
        wrapModeSet(Self, Idles);
        wrapModeSet(Self, Other);
        wrapModeSet(Self, Beaten);
        wrapModeSet(Self, Die);
        // Keeps the starting health so Resurrection_Anim can restore it.
        HealthyValueT = HealthyValue;
    }
	
	// Update is called once per frame
    void Update()
    {
        // AnimID is rebuilt each frame, and the last clip with a normalized time above 0 wins, so
        // later groups override earlier ones.
        AnimID = 0;

        AnimIDSet(Self, CG, -10);
        AnimIDSet(Self, Idles, 1);
        AnimIDSet(Self, Other, 11);
        AnimIDSet(Self, Beaten, 21);
        AnimIDSet(Self, Die, 31);

        // Each StopID lies one below its group's range, so a PlayAnimID of -11, 0, 10, 20 or 30
        // stops all playback.
        PlayAnimSet(PlayAnimID, Self, CG, -10, 0.4f, -11);
        PlayAnimSet(PlayAnimID, Self, Idles, 1, 0.4f, 0);
        PlayAnimSet(PlayAnimID, Self, Other, 11, 0.2f, 10);
        PlayAnimSet(PlayAnimID, Self, Beaten, 21, 0.1f, 20);
        PlayAnimSet(PlayAnimID, Self, Die, 31, 0.1f, 30);

        if (Idles.Length > 1)
        {
            // Once the first idle's normalized time passes IdleTime, the second idle takes over.
            if (Idles[0].norTime > IdleTime && PlayAnimID == 1) PlayAnimID = 2;
        }

        EnemyAnim();
    }
    void wrapModeSet(Animation self, AnimClip[] animClip)
    {
        // Each clip must exist on the Animation component under its clip name, because states are
        // looked up by that name.
        for (int i = 0; i < animClip.Length; i++)
            self[animClip[i].clip.name].wrapMode = animClip[i].wrapMode;
    }
    void AnimIDSet(Animation self, AnimClip[] animClip, int ID)
    {
        for (int i = 0; i < animClip.Length; i++)
        {
            animClip[i].norTime = self[animClip[i].clip.name].normalizedTime;
            if (self[animClip[i].clip.name].speed != animClip[i].speed)
                self[animClip[i].clip.name].speed = animClip[i].speed;

            if(animClip[i].norTime > 0 )
                AnimID = i + ID;

            // Clips flagged ifNor return to idle ID 1 when they pass their end, and clips flagged
            // ifDestroy remove the whole object.
            if (animClip[i].ifNor && animClip[i].norTime > 1)
                PlayAnimID = 1;

            if (animClip[i].ifDestroy && animClip[i].norTime > 1)
                Destroy(transform.gameObject);
        }
    }
    void PlayAnimSet(int PlayID, Animation self, AnimClip[] animClip, int ID, float Blend, int StopID)
    {
        // For example, if Other has 3 clips, PlayID 12 passes 12 < 14 and 12 >= 11, so it
        // crossfades to Other[1].
        if (PlayID < animClip.Length + ID && PlayID >= ID)
            self.CrossFade(animClip[PlayID - ID].clip.name, Blend);

        if (PlayID == StopID)
            self.Stop();
    }

    void Jump_Anim(string nameTag)
    {
        PlayAnimID = 11;
        LanbeRa.Logger.Info(nameTag);
    }

    void Down_Anim(string nameTag)
    {
        PlayAnimID = 12;
        LanbeRa.Logger.Info(nameTag);
    }

    /// <summary>
    /// Health is offset by player state: a healthyValue of 2 gives 1 for Player_02, which plays 21,
    /// and gives 0 for Player_03, which plays 31.
    /// </summary>
    void HasHit_Anim(string nameTag, int healthyValue)
    {
        if (PlayerState == playerStates.Player_01)
            HealthyValue = healthyValue;

        if (PlayerState == playerStates.Player_02)
            HealthyValue = healthyValue - 1;

        if (PlayerState == playerStates.Player_03)
            HealthyValue = healthyValue - 2;

        if (HealthyValue > 0)
            PlayAnimID = 21;
        else
            PlayAnimID = 31;

        LanbeRa.Logger.Info(nameTag);
    }

    void Die_Anim(string nameTag)
    {
        PlayAnimID = 31;
        LanbeRa.Logger.Info(nameTag);
    }

    void GetGlod_Anim(string nameTag)
    {
        PlayAnimID = 13; 
        LanbeRa.Logger.Info(nameTag);
    }

    void EnemyAnim()
    {
        // At exactly zero health this plays Other[1] and deactivates the health object once that
        // clip passes 0.2, with hasDistroy keeping it to one time.
        if (healthy && healthy.HealthyValue == 0)
        {
            PlayAnimID = 12;
            if (!hasDistroy && Other[1].norTime > 0.2f)
            {
                healthy.gameObject.SetActiveRecursively(false);
                hasDistroy = true;
            }
        }
    }

    void Resurrection_Anim(string nameTag)
    {
        HealthyValue = HealthyValueT;
        PlayAnimID = 1;
    }
}

/*
 * Static helpers shared across the game: restarting and timing particle effects, pooled particles
 * returned after their longest duration, front-of checks by dot product, get-or-add components, UI
 * damage numbers and target panel, recursive layer setting, XML record loading from Resources,
 * finding the track segment that contains a point, and splitting delimited strings into string,
 * int or float lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using ZPStudio;

public static class Utils
{
    /// <summary>
    /// Activates the object and restarts each active child particle system from the beginning; ones
    /// already playing are stopped and cleared first so old particles do not linger.
    /// </summary>
    public static void PlayParticleSystem(GameObject go)
    {
        if (null == go) return;
        go.SetActive(true);
        ParticleSystem[] ps = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            if (ps[i] != null)
            {
                if (ps[i].isPlaying)
                {
                    ps[i].Stop();
                    ps[i].Clear();
                }
                ps[i].Play();
            }
        }
    }

    // A是否在B的前方
    public static bool IsAInFrontOfB_FromBView(Vector3 A, Transform B)
    {
        // A point is in front when its offset has a positive projection on B's forward; a point
        // exactly beside B or at its position counts as not in front.
        return Vector3.Dot(B.forward, A - B.position) > 0;
    }

    // A是否在主角的前方
    public static bool IsInFrontOfPlayer(Vector3 A)
    {
        // Measured from the parent transform of the player's character model.
        return IsAInFrontOfB_FromBView(A, PlayerControl.Instance.characterModelCtrl.ParentTrans);
    }

    /// <summary>
    /// Extension that returns the existing component, or adds one when none is present.
    /// </summary>
    public static T GetComponentOK<T>(this GameObject go) where T : MonoBehaviour
    {
        T component = go.GetComponent<T>();
        if (component == null)
            return go.AddComponent<T>();
        return component;
    }

    /**
     * 获取粒子的播放时长
     */
    public static float GetParticleLength(GameObject go)
    {
        float length = 0;
        if (null != go)
        {
            // Inactive children are included and the result is the longest single duration, not a
            // sum; a null object or one without particle systems gives 0.
            ParticleSystem[] particle = go.GetComponentsInChildren<ParticleSystem>(true);
            if (particle != null)
            {
                for (int i = 0; i < particle.Length; i++)
                {
                    length = Mathf.Max(length, particle[i].duration);
                }
            }
        }
        return length;
    }

    public static void PlayParticle(LTPoolConfig.Kind_Particle kind, Vector3 pos)
    {
        // Skipped entirely on low quality; otherwise the pooled particle of that kind is placed
        // and handed back to the pool after its longest duration.
        if (QualityManager.isLow) return;
        GameObject Particle = LTPoolManager.Instance.Spawn("Particle", (int)kind, true);
        Particle.transform.position = pos;
        float length = GetParticleLength(Particle);

        LTPoolManager.Instance.Despawn(Particle, length);
    }

    public static void PlayClip(AudioClip _clip)
    {
        if (_clip != null && MusicManager.instance != null)
        {
            MusicManager.instance.Play(_clip);
        }
    }

    /**
     * 是否处于游戏测试模式
     * true 表示是测试模式
     */
    public static bool IsTestMode()
    {
        // True only when GameControl exists and its isRunFromGame flag is set.
        return GameControl.instance != null && GameControl.instance.isRunFromGame;
    }

    /**
     * 是否已经处于游戏内
     * true 表示处于游戏内
     */
    public static bool IsInGame()
    {
        // Treats the pool manager's existence as the sign of being in game.
        return LTPoolManager.Instance != null;
    }

    /// <summary>
    /// 显示UI伤害数值
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="srcPos"></param>
    public static void ShowUIHurt(bool isCrited, int damage, Vector3 srcPos)
    {
        if (GameRunUI.instance)
        {

            if (isCrited)
            {

                // Crits and normal hits use different number displays, and the world position is
                // converted to screen space through the main camera.
                GameRunUI.instance.m_tipsUI.ShowNumberFlyingCrit(damage,Camera.main.WorldToScreenPoint(srcPos));
            }
            else
            {
                GameRunUI.instance.m_tipsUI.ShowNumberEnemy(damage, Camera.main.WorldToScreenPoint(srcPos));
            }
        }
    }

    public static void ShowUITargetPanel(bool isShow)
    {
        // Endless levels never show the target panel.
        if(GameRunUI.instance != null && !LevelModelManager.Instance.IsEndlessLevel())
        {
            GameRunUI.instance.ShowTargetPanel(isShow);
        }
    }

    // 设置游戏对象的layer
    public static void SetGameObject_layer(Transform root,int layer)
    {
        // Stops at any object already on the layer without visiting its children, so such a
        // subtree is left as it is.
        if (layer == root.gameObject.layer) return;
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            SetGameObject_layer(child, layer);
        }
    }

    // 读取XML
    public static List<TRECORD> ReadXmlTest_SerializeData<TRECORD>(string filename) where TRECORD : new()
    {
        // Loads the named TextAsset from a Resources folder and passes its text to the XML reader;
        // the asset must exist.
        TextAsset txt = Resources.Load(filename, typeof(TextAsset)) as TextAsset;

        return XmlReader.ReadXmlTest_SerializeData<TRECORD>(txt.text);
    }

    // 获取当前线段
    public static int GetSegment(Ground ground, Vector3 srcPos,int startIndex = 0)
    {
        if (null != ground)
        {
            Transform[] trackNode = ground.trackNode;
            // Returns the first segment from startIndex whose span contains the point's
            // projection: with nodes at z 0, 10 and 20 and a point at z 15, segment 0 fails the
            // second test and 1 is returned, while a point on a shared node goes to the earlier
            // segment. Null ground or no match gives -1.
            for (int i = startIndex; i < trackNode.Length - 1; i++)
            {
                // 获取当前段方向
                Vector3 dir = trackNode[i + 1].position - trackNode[i].position;
                // 获取当前段
                if ((Vector3.Dot(srcPos - trackNode[i].position, dir) >= 0) && (Vector3.Dot(srcPos - trackNode[i + 1].position, -dir)) >= 0)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    // 解析字符串返回字符串列表
    public static List<string> ParseStringToStrList(string parseString, params char[] splitCharArray)
    {
        // Null or empty input gives null rather than an empty list; whitespace-only input gives an
        // empty list, since empty pieces are skipped and the others trimmed.
        if (string.IsNullOrEmpty(parseString)) return null;
        List<string> strings = new List<string>();
        var strArray = parseString.Trim().Split(splitCharArray);
        if (strArray!=null)
        {
            foreach (var x in strArray)
            {
                try
                {
                    if (string.IsNullOrEmpty(x)) continue;
                    strings.Add(x.Trim());
                }
                catch (System.Exception ex)
                {
                    ZPStudio.Logger.Error(ex.ToString());
                }
            }
        }
        return strings;
    }

    // 解析成整数列表
    public static List<int> ParseStringToIntList(string parseString, params char[] splitCharArray)
    {
        // Same null and empty-piece rules as ParseStringToStrList.
        if (string.IsNullOrEmpty(parseString)) return null;
        List<int> ints = new List<int>();
        var strArray = parseString.Trim().Split(splitCharArray);
        if (strArray != null)
        {
            foreach (var x in strArray)
            {
                int value = 0;
                try
                {
                    if (string.IsNullOrEmpty(x)) { continue; }
                    string _x = x.Trim();
                    // A piece of "?" becomes -1 and text that does not parse becomes 0, so "1, ?,
                    // x" split on commas gives 1, -1, 0.
                    if (_x == "?")
                        value = -1;
                    else
                        int.TryParse(_x, out value);
                }
                catch (System.Exception ex)
                {
                    ZPStudio.Logger.Error(ex.ToString());
                }
                ints.Add(value);
            }
        }
        return ints;
    }

    // 解析成浮点数列表
    public static List<float> ParseStringToFloatList(string parseString, params char[] splitCharArray)
    {
        // Same null and empty-piece rules; thousands separators are accepted, so "1,234.5" split
        // on ';' gives 1234.5.
        if (string.IsNullOrEmpty(parseString)) return null;
        List<float> floats = new List<float>();
        var strArray = parseString.Trim().Split(splitCharArray);
        if (strArray != null)
        {
            foreach (var x in strArray)
            {
                float value = 0;
                try
                {
                    if (string.IsNullOrEmpty(x)) continue;
                    string _x = x.Trim();
                    // Text that does not parse adds 0 and uses the invariant culture's number
                    // format.
                    float.TryParse(_x, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                }
                catch (System.Exception ex)
                {
                    ZPStudio.Logger.Error(ex.ToString());
                }
                floats.Add(value);
            }
        }
        return floats;
    }
}

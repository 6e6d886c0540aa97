/*
 * Extension methods on the legacy Animation component for playing clips by name, reading clip
 * lengths and the current clip, and slowing a clip partway through.
 */
using UnityEngine;
using System.Collections;
using System;

public static class AnimationExpend
{
    public static void PlayAnimation(this Animation ani, string name, bool loop = false, bool isCrossFade = false)
    {
        if (ani.isPlaying)
            ani.Stop();

        if (!isCrossFade)
        {
            ani.Play(name);
        }
        else
        {
            ani.CrossFade(name);
        }
        // The wrap mode is set on the whole component, and ClampForever holds the last frame
        // instead of looping.
        ani.wrapMode = loop ? WrapMode.Loop : WrapMode.ClampForever;
    }


    //播放动画
    public static bool SafePlayAnim(this Animation ani, string clipName, bool isLoop = false, bool isCrossFade = false)
    {
        if (ani[clipName] != null)
        {
            ani.PlayAnimation(clipName, isLoop, isCrossFade);
            return true;
        }
        return false;
    }

    

    //获取动画时长
    public static float GetLength(this Animation anim, string clipName)
    {
        AnimationClip clip = anim.GetClip(clipName);
        return clip != null ? clip.length : 0;
    }

    public static string GetCurrentClipName(this Animation anim)
    {
        foreach (AnimationState item in anim)
        {
            if (anim.IsPlaying(item.name))
            {
                return item.name;
            }
        }
        // Returns the first playing state in enumeration order, or an empty string when none is
        // playing.
        return string.Empty;
    }

    public static IEnumerator PlayPause(this Animation anim, string clipName, float percent, float pauseDuration, float speed, Action onComplete = null)
    {
        float time = anim.GetLength(clipName);
        anim[clipName].normalizedTime = 0;
        anim[clipName].speed = 1;
        anim.Play(clipName);
        anim.wrapMode = WrapMode.ClampForever;

        yield return new WaitForSeconds(percent * time);
        anim[clipName].speed = speed;

        yield return new WaitForSeconds(pauseDuration);

        anim[clipName].speed = 1;

        // Waits for the clip time that remains after the slowed stretch: length 2, percent 0.5,
        // and a 0.4 s pause at speed 0.25 cover 1.1 s of the clip, which leaves 0.9 s.
        yield return new WaitForSeconds(Mathf.Max(float.Epsilon, (1 - percent) * time - speed * pauseDuration));

        if (onComplete != null)
        {
            onComplete();
        }

    }
}

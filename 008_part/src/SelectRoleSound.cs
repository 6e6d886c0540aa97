/*
 * Holds a serializable array of audio clips, with an empty constructor.
 */
using System;

[Serializable]
public class SelectRoleSound
{
    public UnityEngine.AudioClip[] selectSound;
    public SelectRoleSound()
    {

    }
}

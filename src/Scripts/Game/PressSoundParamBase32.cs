/*
 * Serializable pairing of an active object name with the sound parameters used for it.
 */
using System;
using UnityEngine;

[Serializable]
public class PressSoundParamBase32
{
    [Header("当前激活对象名")]
    public string mActiveName;
    public SoundParamBase32 mSoundParam;
}

/*
 * Inspector-editable animation curve used to scale the phone-ring image.
 */
using System;
using UnityEngine;
[Serializable]
public class GlobalCurves31
{
    [Header("电话铃图片缩放曲线")] public AnimationCurve mPhoneScaleCurve;
}

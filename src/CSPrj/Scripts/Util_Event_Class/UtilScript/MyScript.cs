/*
 * Static extension helpers shared across the project: empty checks, float comparison with a small
 * tolerance, random picks and spreads, degree-based trig, and string slicing. It also covers
 * stepping through child states, timer registration through AppMgr.timeMgr, cloning, hex colours,
 * moves along local axes, shaking and fading. Several helpers have a params object[] overload that
 * unpacks fixed positions, so they can be called from timer callbacks. MyCurve wraps an
 * AnimationCurve: its Init must run first so that GetValue knows the time of the last key.
 */
using System;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System.Globalization;
using UnityEngine.SceneManagement;

/// <summary>
/// 字符串扩展类
/// </summary>
public static class HKTools
{
    /// <summary>
    /// Tolerance for IsEquils and IsZero: 0.5 and 0.500005 count as equal.
    /// </summary>
    private const float MinDisFloat = 0.00001f;

    public static bool IsEmpty<T>(this List<T> source)
    {
        if (source == null || source.Count < 1)
        {
            return true;
        }
        return false;
    }

    public static bool IsEmpty<T>(this T[] source)
    {
        if (source == null || source.Length < 1)
        {
            return true;
        }
        return false;
    }

    public static bool IsEmpty(this string source)
    {
        if (source == null || source== "")
        {
            return true;
        }
        return false;
    }

    public static bool IsZero(this float source)
    {
        return source.IsEquils(0);
    }

    public static bool IsEquils(this float A, float B)
    {
        return Mathf.Abs(A - B) < MinDisFloat;
    }

    /// <summary>
    /// Unity's integer Range excludes the maximum, so GetRan(3) returns 0, 1 or 2.
    /// </summary>
    public static int GetRan(int ran)
    {
        return UnityEngine.Random.Range(0, ran);
    }

    public static int GetRan(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static int GetRan(int[] array)
    {
        if (array == null || array.Length < 1)
        {
            return 0;
        }

        int ran = UnityEngine.Random.Range(0, array.Length);
        return array[ran];
    }

    public static int GetRan(List<int> list)
    {
        if (list == null || list.Count < 1)
        {
            return 0;
        }
        int ran = UnityEngine.Random.Range(0, list.Count);
        return list[ran];
    }

    public static float GetRanF(float ran)
    {
        return UnityEngine.Random.Range(0, ran);
    }

    /// <summary>
    /// Unity's float Range includes both ends, unlike the integer overloads above.
    /// </summary>
    public static float GetRanF(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Returns 0 for an empty array and the single value for one element. Otherwise it picks
    /// between the first two values and ignores the rest.
    /// </summary>
    public static float GetRanF(float[] rans)
    {
        if (rans == null || rans.Length == 0)
        {
            return 0;
        }

        if (rans.Length == 1)
        {
            return rans[0];
        }

        return GetRanF(rans[0], rans[1]);
    }

    public static float GetRanRateValue(this int source, float ranRate)
    {
        // Scales by a factor between 1 - ranRate/2 and 1 + ranRate/2. For example, 10 with a rate
        // of 0.2 gives a value between 9 and 11.
        return source * (1 + GetRanF(ranRate) - ranRate / 2);
    }

    public static float GetRanRateValue(this float source, float ranRate)
    {
        return source * (1 + GetRanF(ranRate) - ranRate / 2);
    }

    public static float GetRanValue(this float source, float ran)
    {
        // Adds an offset between -ran/2 and +ran/2.
        return source + (GetRanF(ran) - ran / 2);
    }

    public static float GetSin(this float angle)
    {
        // The angle is in degrees, so 90 gives 1.
        return Mathf.Sin(angle * Mathf.Deg2Rad);
    }

    public static float GetCos(this float angle)
    {
        return Mathf.Cos(angle * Mathf.Deg2Rad);
    }

    public static string ToString(this float source, int viewPointBit)
    {
        // Builds a fixed-point format such as "{0:f2}", so 3.14159 with 2 gives "3.14".
        return string.Format("{0:f" + viewPointBit + "}", source);
    }

    public static string GetFileNameWithoutDirAndSuffix(this string source)
    {
        // Strips only backslash separators, so "a\b\c.txt" gives "c" but a path with "/" keeps its
        // folders.
        source = source.GetAfterLastFlag("\\");
        source = source.GetBeforeLastFlag(".");
        return source;
    }

    public static string GetBeforeLastFlag(this string source, string flag)
    {
        int index = source.LastIndexOf(flag);
        if (index >= 0)
        {
            return source.Substring(0, index);
        }
        return source;
    }

    public static string GetAfterLastFlag(this string source, string flag)
    {
        int index = source.LastIndexOf(flag);
        if (index >= 0)
        {
            return source.Substring(index + flag.Length);
        }
        return source;
    }

    public static string[] SplitToArray(this string str, string flag = "|")
    {
        if (str.IsEmpty())
        {
            return null;
        }
        // Each character of flag is its own separator; null or "" returns null rather than an
        // empty array.
        return str.Split(flag.ToCharArray());
    }

    public static void RanFloat(this Text source, float min, float max, int bit)
    {
        source.text = GetRanF(min, max).ToString(bit);
    }

    public static void RanInt(this Text source, int min, int max)
    {
        source.text = GetRan(min, max).ToString();
    }

    public static Transform DoNextChild(this Transform source)
    {
        int childCount = source.childCount;
        int index = -1;
        Transform target = null;
        GameObject child = null;
        // Hides the first active child and shows the next one, wrapping to index 0. With three
        // children and child 1 active, child 2 becomes active. If no child is active, the index
        // stays -1 and rises to 0, so the first child is shown.
        if (childCount > 1)
        {
            for (int i = 0; i < childCount; i++)
            {
                child = source.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    child.SetActive(false);
                    index = i;
                    break;
                }
            }

            index++;
            if (index >= childCount)
            {
                index = 0;
            }

            target = source.GetChild(index);
            target.gameObject.SetActive(true);
        }
        else if (childCount == 1)
        {
            child = source.GetChild(0).gameObject;
            child.SetActive(!child.activeSelf);
            if (child.activeSelf)
            {
                target = child.transform;
            }
            else
            {
                target = source;
            }
        }

        return target;
    }

    public static MyTimer AddDelayTimer(this Transform source, string name, AddSameTimerOperateType addType,
       float duration, CallbackU endFun, params object[] param)
    {
        MyTimer timer = AppMgr.timeMgr.AddTimer(source, name, duration, endFun, param);
        // The add-same-timer behaviour is set after AddTimer, on the timer it returns.
        timer.SetAddSameTimerOperateType(addType);
        return timer;
    }
    public static MyTimer AddFrameTimer(this Transform source, string name, AddSameTimerOperateType addType, float frameCD,
        CallbackUData frameFun, float duration, CallbackU endFun, params object[] param)
    {
        MyTimer timer = AppMgr.timeMgr.AddTimer(source, name, frameCD, frameFun, duration, endFun, param);
        timer.SetAddSameTimerOperateType(addType);
        return timer;
    }

    public static GameObject CreateClone(Transform stdTrans, Transform parent, Vector3 pos, bool isLocalPos = true)
    {
        GameObject newActor = GameObject.Instantiate(stdTrans.gameObject, parent);
        if (isLocalPos)
        {
            newActor.transform.localPosition = pos;
        }
        else
        {
            newActor.transform.position = pos;
        }
        // Activated after placement, so an inactive template still produces a visible clone.
        newActor.SetActive(true);

        return newActor;
    }

    /// <summary>
    /// 将十六进制的字符串转换为Color类型
    /// 转换类型，默认 rgba
    /// </summary>
    /// <returns></returns>
    public static Color HexToColor(string hex)
    {
        // Reads the first eight characters as RR GG BB AA, so "FF000080" gives red with alpha
        // 128/255, about 0.5. A shorter string makes Substring throw.
        byte br = Byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte bg = Byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte bb = Byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte ba = Byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        float a = ba / 255f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// 得到下个位置
    /// </summary>
    /// <returns>The next position.</returns>
    /// <param name="trans">Trans.</param>
    /// <param name="movePos">Move position.</param>
    /// <param name="needMove">If set to <c>true</c> need move.</param>
    public static Vector3 GetForwardDisPos(Transform trans, Vector3 movePos, bool needMove = false)
    {
        // movePos is given in the transform's own axes: z along forward, y along up, x along
        // right.
        Vector3 nextPos = trans.position + trans.forward * movePos.z;
        nextPos += trans.up * movePos.y;
        nextPos += trans.right * movePos.x;

        if (needMove)
        {
            trans.position = nextPos;
        }

        return nextPos;
    }

    /// <summary>
    /// 得到向左移动距离的下个位置
    /// </summary>
    /// <returns>The next position.</returns>
    /// <param name="trans">Trans.</param>
    /// <param name="moveDistance">Move distance.</param>
    /// <param name="needMove">If set to <c>true</c> need move.</param>
    public static Vector3 GetLeftDisPos(Transform trans, float moveDistance, bool needMove = false)
    {
        return GetDisPos(trans, -moveDistance, trans.right, needMove);
    }

    /// <summary>
    /// 得到向右移动距离的下个位置
    /// </summary>
    /// <returns>The next position.</returns>
    /// <param name="trans">Trans.</param>
    /// <param name="moveDistance">Move distance.</param>
    /// <param name="needMove">If set to <c>true</c> need move.</param>
    public static Vector3 GetRightdDisPos(Transform trans, float moveDistance, bool needMove = false)
    {
        return GetDisPos(trans, moveDistance, trans.right, needMove);
    }

    /// <summary>
    /// 得到向某个移动距离的下个位置
    /// </summary>
    /// <returns>The next position.</returns>
    /// <param name="trans">Trans.</param>
    /// <param name="moveDistance">Move distance.</param>
    /// <param name="direction">Direction.</param>
    /// <param name="needMove">If set to <c>true</c> need move.</param>
    public static Vector3 GetDisPos(Transform trans, float moveDistance, Vector3 direction, bool needMove = false)
    {
        // The world position moves by direction times moveDistance; left and right pass
        // trans.right, which has unit length.
        Vector3 nextPos = trans.position + direction * moveDistance;
        if (needMove)
        {
            trans.position = nextPos;
        }
        return nextPos;
    }

    /// <summary>
    /// 左右抖动
    /// </summary>
    public static void ShakeXFrameFun(this Transform trans, Vector3 startPos)
    {
        Vector3 curPos = startPos;
        // Each call offsets from startPos rather than from the current position, so repeated calls
        // jitter within ±ClockShakeDistance without drifting.
        float xDis = GetRanF(-Level32Const.ClockShakeDistance, Level32Const.ClockShakeDistance);
        curPos.x += xDis;
        trans.localPosition = curPos;
    }

    public static void ShakeXFrameFun(params object[] param)
    {
        // The argument order is fixed: the Transform at index 0 and the start position at index 1.
        Transform parent = (Transform)param[0];
        Vector3 startPos = (Vector3)param[1];

        ShakeXFrameFun(parent, startPos);
    }

    public static void AddImgAlpha(Image img, float add)
    {
        Color color = img.color;

        // Skips the step only when alpha is already at 1 while rising or at 0 while falling.
        // Otherwise nothing is clamped, so 0.95 plus 0.1 gives 1.05.
        if (add > 0 && color.a.IsEquils(1))
        {
            return;
        }
        
        if (add < 0 && color.a.IsEquils(0))
        {
            return;
        }

        color.a += add;
        img.color = color;
    }

    public static void AddImgAlpha(params object[] param)
    {
        Image img = (Image)param[0];
        // An unboxing cast, so index 1 must hold a boxed float; an int or double there throws.
        float add = (float)param[1];
        AddImgAlpha(img, add);
    }

    public static MyTimer AddFrameTimerLv32(this Transform source, string name, AddSameTimerOperateType addType, float frameCD,
        CallbackUData frameFun, float duration, CallbackU endFun, params object[] param)
    {
        MyTimer timer = AppMgr.timeMgr.AddTimer(source, name, frameCD, frameFun, duration, endFun, param);
        timer.SetAddSameTimerOperateType(addType);
        return timer;
    }

    public static MyTimer AddDelayTimerLv32(this Transform source, string name, AddSameTimerOperateType addType,
        float duration, CallbackU endFun, params object[] param)
    {
        MyTimer timer = AppMgr.timeMgr.AddTimer(source, name, duration, endFun, param);
        timer.SetAddSameTimerOperateType(addType);
        return timer;
    }

    public static void RemoveTimer(this Transform source, MyTimer timer)
    {
        AppMgr.timeMgr.RemoveTimer(source, timer);
    }

    public static void RemoveTimerByName(this Transform source, string timerName)
    {
        AppMgr.timeMgr.RemoveTimerByName(source, timerName);
    }

    public static void ClearTimer(this Transform source)
    {
        // Passes null as the timer to RemoveTimer, unlike RemoveTimer above, which passes a
        // specific one.
        AppMgr.timeMgr.RemoveTimer(source, null);
    }

    public static UIController GetUIController()
    {
        // Looks up the object named "GameUI" by name on every call.
        return GameObject.Find("GameUI").GetComponent<UIController>();
    }

    public static void HideChildren(this Transform source)
    {
        // Hides only the direct children; the source itself stays as it is.
        for (int i = 0; i < source.childCount; i++)
        {
            source.GetChild(i).gameObject.SetActive(false);
        }
    }
}

[Serializable]
public class MyCurve
{
    [HeaderAttribute("曲线参数")]
    public AnimationCurve mCurve;

    private float mDuration;

    public void Init()
    {
        Keyframe[] keys = mCurve.keys;
        // The duration is the time of the last key. A curve with no keys makes this index throw.
        mDuration = keys[keys.Length - 1].time;
        MyDebug.Print("MyCurve.Awake " + mDuration + " " + keys.Length);
    }

    public float GetDuration()
    {
        return mDuration;
    }

    /// <summary>
    /// 从0时刻到mDuration时刻，得到对应的curve值
    /// 适用范围：时间应该从0开始  值从大到小 如下坠等
    /// </summary>
    /// <param name="time"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool GetValue(float time, ref float value)
    {
        MyDebug.Print("MyCurve.GetValue " + mDuration);
        // Once time reaches the duration, the value is held at the end of the curve and true
        // signals completion. Before that, it returns false with the value at that time.
        if (time >= mDuration)
        {
            value = mCurve.Evaluate(mDuration);
            return true;
        }

        value = mCurve.Evaluate(time);
        return false;
    }
}

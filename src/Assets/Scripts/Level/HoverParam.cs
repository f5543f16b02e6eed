/*
 * Inspector settings for how a dragged item interacts with parts of a character while it hovers
 * over them. Comma-separated part names map by position to comma-separated method names, which are
 * called by reflection on hover-in. '|'-separated methods run on hover-out. Init must run first
 * because it splits the strings into the arrays the other methods read. Release can start a timer
 * that hides an independent object after mIndependentSec seconds.
 */
using UnityEngine;
[System.Serializable]
public class HoverParam
{
    [Header("独立存活时间：-1、角色身上;>=0、独立存活秒数")]
    public float mIndependentSec = -1;

    private Transform mIndependentObj;

    public void SetIndependentObj(Transform independentObj)
    {
        this.mIndependentObj = independentObj;
    }

    public Transform GetIndependentObj()
    {
        return this.mIndependentObj;
    }

    [Header("拖拽时与角色互动的部位名(多个部位以逗号隔开,All代表所有部位，不能有逗号)")] public string mStdBodyNames = null;

    [Header("HoverIn时,对应部位执行函数名(与部位一一对应，不足取最后一个部位)")]
    public string mStdBodyFuncs = null;

    [Header("HoverOut时,执行函数名")] public string mStdBodyOutFuncs = null;

    private string[] mBodyNames;
    private string[] mFunNames;
    private string[] mOutFunName;


    /// <summary>
    /// 拖拽对象
    /// </summary>
    private DragToolLevel31 mOwner;

    private MyTimer mTimer = null;

    /// <summary>
    /// When mStdBodyNames is null, every array stays null, HoverBody returns false and DoMethod and
    /// DoOutMethod do nothing.
    /// </summary>
    public void Init(DragToolLevel31 owner)
    {
        this.mOwner = owner;

        if (this.mStdBodyNames != null)
        {
            this.mBodyNames = this.mStdBodyNames.Split(',');

            if (this.mStdBodyFuncs != null)
            {
                this.mFunNames = this.mStdBodyFuncs.Split(',');
            }
            else
            {
                this.mFunNames = null;
            }

            if (this.mStdBodyOutFuncs != null)
            {
                // Hover-out names are split on '|', unlike the comma-separated lists above.
                this.mOutFunName = this.mStdBodyOutFuncs.Split("|");
            }
            else
            {
                this.mOutFunName = null;
            }
        }
        else
        {
            this.mBodyNames = null;
            this.mFunNames = null;
            this.mOutFunName = null;
        }
    }

    public bool HoverBody()
    {
        return this.mBodyNames != null;
    }

    /// <summary>
    /// 是否全部身体都可以互动
    /// </summary>
    /// <returns></returns>
    public bool HoverAllBodys()
    {
        return this.mBodyNames[0] == "All";
    }

    /// <summary>
    /// 获取对应的部位
    /// </summary>
    /// <param name="name">部位名称</param>
    /// <returns>部位名称，返回-1代表无任何联系</returns>
    public int HoverPart(string name)
    {
        // With "All", every part maps to index 0, so the first function name is used.
        if (this.HoverAllBodys())
        {
            return 0;
        }
        else
        {
            for (int i = 0; i < this.mBodyNames.Length; i++)
            {
                if (this.mBodyNames[i] == name)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// 执行函数
    /// </summary>
    /// <param name="author">作者或行动者</param>
    /// <param name="type">作者类型</param>
    /// <param name="partName">拖拽的部位名</param>
    public void DoMethod(object author,System.Type type, string partName)
    {
        if (this.mFunNames == null) return;

        string func = null;
        int index = HoverPart(partName);
        int funcMax = this.mFunNames.Length-1;

        // When there are more parts than functions, the last function is reused. For parts
        // "Head,Hand,Foot" and functions "A,B", "Foot" gets index 2, which is greater than 1, so B
        // runs.
        if (index > funcMax)
        {
            func = mFunNames[funcMax];
        }
        else
        {
            func = mFunNames[index];
        }

        MyReflex.DoMethod(author, type, func);
    }

    public void DoOutMethod(object author, System.Type type)
    {
        if (this.mOutFunName == null) return;
        for (int i = 0; i < this.mOutFunName.Length; i++)
        {
            MyReflex.DoMethod(author, type, this.mOutFunName[i]);
        }
    }

    /// <summary>
    /// Only a set independent object with a non-negative lifetime gets a hide timer. The timer is
    /// tied to target's transform, and GetTimer exposes it until it fires.
    /// </summary>
    public void Release(DragToolPlayer target)
    {
        if (mIndependentObj != null && mIndependentSec >= 0)
        {
            mTimer = MyTween.DoDelay(target.transform, this.mIndependentSec, this.HideIndependentObj);
        }
    }

    private void HideIndependentObj(params object[] param)
    {
        mTimer = null;
        mIndependentObj.gameObject.SetActive(false);
    }

    public MyTimer GetTimer()
    {
        return mTimer;
    }
}

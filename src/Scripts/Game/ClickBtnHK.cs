/*
 * Turns a button click, a pointer-down or a toggle turning on, on the same object, into one press
 * routine keyed by a name ID. Each press is capped by mMaxClickNum and may play a sound. It then
 * switches a States node, either through UIController or directly to the child named mTarName, and
 * can finally call a method named by mFunctionName by reflection. The public no-argument methods
 * below can be named there. They run after the state switch, so they read the States children
 * already updated for this press.
 */
using UnityEngine;

public class ClickBtnHK : ClickButton
{
    [Header("关联对象")]
    public Transform mConnectObj = null;
    [Header("点击后执行函数:默认不执行")]
    public string mFunctionName = null;
    [Header("最大点击次数:默认-1不限制次数")]
    public int mMaxClickNum = -1;
    [Header("自动切换States子对象")]
    public bool mChangeStates = true;
    [Header("切换显示States下指定对象")]
    public string mTarName;
    [Header("点击播放音效")]
    public string mCurrentSound;

    /// <summary>
    /// Counts presses accepted by DoPress; compared against mMaxClickNum.
    /// </summary>
    private int mClickCount = 0;

    /// <summary>
    /// Shared by all instances; set once from the first instance whose Start runs, and used as the
    /// type for reflective calls on this component.
    /// </summary>
    private static System.Type sType;

    // Start is called before the first frame update
    protected void Start()
    {
        if (sType == null)
        {
            sType = GetType();
        }
        // The press key is the inherited index when set, otherwise the part of the object's name
        // after its first underscore (see GetNameID).
        string key = index;
        if (HKTools.IsEmpty(index))
        {
            key = GetNameID(transform);
        }
        // Each supported input component found on this object gets its own listener, all routed to
        // DoPress with the same key.
        if (transform.GetComponent<UnityEngine.UI.Button>())
        {
            transform.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
            {
                DoPress(key);
            });
        }
        if (transform.GetComponent<IPointerListener>())
        {
            transform.GetComponent<IPointerListener>().OnDown += delegate (GameObject a, UnityEngine.EventSystems.PointerEventData b)
            {
                DoPress(key);
            };
        }
        if (transform.GetComponent<UnityEngine.UI.Toggle>())
        {
            // Only turning the toggle on counts as a press; turning it off is ignored.
            transform.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener(delegate (bool isOn) {
                if (isOn)
                {
                    DoPress(key);
                }
            });
        }
    }

    public void PressWaterTap()
    {
        // The water controller sits two levels up under "Water". The tap counts as open when the
        // last child of the sibling States node is active, which DoPress has already switched for
        // this press.
        WaterTapCtrl ctrl = transform.parent.parent.Find("Water").GetComponent<WaterTapCtrl>();
        Transform statesContainer = transform.parent.Find("States");
        bool turnOpen = statesContainer.GetChild(statesContainer.childCount - 1).gameObject.activeSelf;
        ctrl.DoPress(turnOpen);
        TurnSpray();
    }

    public void TurnSpray()
    {
        // The spray follows States/Open: shown starts the sibling SprayPos shooter, hidden stops
        // it. The bullet function is set to InitShooter.SprayFun only when none is set, since
        // Shooter.DoFire calls it.
        Transform resObjContainer = transform.parent;
        bool turnOpen = resObjContainer.Find("States/Open").gameObject.activeSelf;
        Shooter shooter = resObjContainer.Find("SprayPos").GetComponent<Shooter>();
        if (!shooter.HaveBulletFun())
        {
            shooter.InitBulltCallback(InitShooter.SprayFun);
        }
        if (turnOpen)
        {
            shooter.DoStart();
        }
        else
        {
            shooter.DoStop();
        }
    }

    public void OpenGift()
    {
        // Walks up from this object, itself included, to the nearest one carrying DragToolLevel31.
        // The gift child is looked up by that object's name, e.g. source "Box" gives "Gift_Box".
        Transform source = transform;
        DragToolLevel31 dragTool = source.GetComponent<DragToolLevel31>();
        while (dragTool == null)
        {
            source = source.parent;
            dragTool = source.GetComponent<DragToolLevel31>();
        }
        Transform gift = dragTool.transform.Find("Gift_" + source.name);
        // Reparenting to the source's parent keeps the gift shown when HideGiftSourceParent later
        // hides the source.
        gift.SetParent(source.parent);
        gift.gameObject.SetActive(true);
        Shooter shooter = transform.parent.parent.parent.Find("Shooter").GetComponent<Shooter>();
        // The ribbon bullets, the end callback and its source argument are bound only while the
        // shooter has no bullet function; the callback runs when Shooter.DoStop is called.
        if(!shooter.HaveBulletFun())
        {
            shooter.InitBulltCallback(InitShooter.ColoredRibbon, HideGiftSourceParent, source);
        }
        shooter.DoStart();
    }

    public void PressPhoneLight()
    {
        // Flips between the first two States children under PhoneSeat and shows mConnectObj
        // together with the second one.
        Transform statesContainer = transform.parent.Find("PhoneSeat/States");
        GameObject state0 = statesContainer.GetChild(0).gameObject;
        GameObject state1 = statesContainer.GetChild(1).gameObject;
        if (state0.activeSelf)
        {
            state0.SetActive(false);
            state1.SetActive(true);
            mConnectObj.gameObject.SetActive(true);
        }
        else
        {
            mConnectObj.gameObject.SetActive(false);
            state0.SetActive(true);
            state1.SetActive(false);
        }
    }

    /// <summary>
    /// End callback from Shooter.DoStop; param[0] is the source Transform passed in OpenGift.
    /// </summary>
    private void HideGiftSourceParent(params object[] param)
    {
        ((Transform)param[0]).gameObject.SetActive(false);
    }

    public void CheckBabyVideo()
    {
        Transform resObjContainer = transform.parent;
        Transform open = resObjContainer.Find("States/Open");
        Transform blank = resObjContainer.Find("States/Blank");
        // Acts as a toggle: if Open or Blank is currently shown, both are hidden and nothing else
        // happens.
        bool isOpen = open.gameObject.activeSelf;
        if(!isOpen)
        {
            isOpen = blank.gameObject.activeSelf;
        }
        open.gameObject.SetActive(false);
        blank.gameObject.SetActive(false);
        if(isOpen)
        {
            return;
        }

        Transform conNode = resObjContainer.parent.Find("SleepNodeWithAngle_all");
        // With no object under SleepNodeWithAngle_all, only Blank is shown.
        if(conNode.childCount < 1)
        {
            open.gameObject.SetActive(false);
            blank.gameObject.SetActive(true);
            return;
        }
        DragToolPlayer dragPlayer = conNode.GetChild(0).GetComponent<DragToolPlayer>();
        string tarName = dragPlayer.transform.name;
        // Reads the saved string for the first child's name plus the numeric EBackEvent.UpdateData
        // value. Open is shown only when its second '-' part equals "127": "a-127" shows Open,
        // while "" splits into one part and shows Blank.
        string value = PlayerPrefs.GetString(tarName + "_" + ((int)EBackEvent.UpdateData).ToString(), "");
        if (value.Split("-").Length > 1 && value.Split("-")[1] == "127")
        {
            open.gameObject.SetActive(true);
        }
        else
        {
            blank.gameObject.SetActive(true);
        }
    }

    public void PressPaper()
    {
        Transform posContainer = transform.parent.Find("Pos");
        // Clones the first child of Pos at its position, then moves the clone two levels above
        // Pos, starts its fall and puts it on DragLayer.
        Transform cliPaper = HKTools.CreateClone(posContainer.GetChild(0), posContainer, Vector3.zero, true).transform;
        cliPaper.SetParent(posContainer.parent.parent);
        cliPaper.GetComponent<DragToolLevel31>().StartFall();
        
        cliPaper.gameObject.layer = LayerMask.NameToLayer("DragLayer");
    }

    private string GetNameID(Transform source)
    {
        // Returns the text after the first underscore, e.g. "Btn_Lamp_2" gives "Lamp_2". A name
        // without one defers to the parent's name, recursively.
        string name = source.name;
        int index = name.IndexOf("_");
        if (index >= 0)
        {
            index += 1;
            name = name.Substring(index);
        }
        else
        {
            name = GetNameID(source.parent);
        }
        return name;
    }

    private void DoPress(string key)
    {
        // A negative mMaxClickNum means no limit; 0 blocks every press.
        if(mMaxClickNum >= 0)
        {
            if(mClickCount >= mMaxClickNum)
            {
                MyDebug.Print("ClickBtnHK.DoPress MaxCount!" + mMaxClickNum + " curCount:" + mClickCount, PrintStackType.OnlyLastFun);
                return;
            }
        }
        if(!HKTools.IsEmpty(mCurrentSound))
        {
            Util.PlaySoundName(mCurrentSound, 1, 0f, null);
        }

        bool isSucc = true;

        // State switching comes before the reflective call, so target methods see the new States.
        if(mChangeStates)
        {
            UIController ctrl = GameObject.Find("GameUI").GetComponent<UIController>();
            if(HKTools.IsEmpty(mTarName))
            {
                ctrl.OnCSCall(key, this.gameObject);
            }
            else
            {
                ChangetToTargetStatesNode(ctrl);
            }
        }
        MyDebug.Print("ClickBtnHK.DoPress " + mMaxClickNum + " curCount:" + mClickCount + " " + isSucc, PrintStackType.OnlyLastFun);
        if (isSucc)
        {
            // The count rises on every press that passes the limit, whether or not mChangeStates
            // is set.
            mClickCount += 1;
        }
        if (HKTools.IsEmpty(mFunctionName))
        {
            return;
        }
        // A DragToolLevel31 on the same object takes the call instead of this component, resolved
        // with its own runtime type.
        DragToolLevel31 localComp = transform.GetComponent<DragToolLevel31>();
        if (localComp != null)
        {
            MyReflex.DoMethod(localComp, localComp.GetType(), mFunctionName);
        }
        else
        {
            MyReflex.DoMethod(this, sType, mFunctionName);
        }
    }

    private void ChangetToTargetStatesNode(UIController ctrl)
    {
        // Lets an attached DragTool send its event before the states change.
        if (transform.GetComponent<DragTool>())
        {
            transform.GetComponent<DragTool>().SendEvt();
        }
        // Searches upward from the parent for the nearest node named States, hides every child and
        // shows only the child named mTarName.
        Transform source = transform.parent;
        while (source.name != "States")
        {
            source = source.parent;
        }
        if (source != null)
        {
            for (int i = 0; i < source.childCount; i++)
            {
                source.GetChild(i).gameObject.SetActive(false);
            }
            source.Find(mTarName).gameObject.SetActive(true);
        }
        // Presses whose parent is named photoBg skip the CheckRateUs call.
        if(transform.parent.gameObject.name != "photoBg")
        {
            MainAppUtil.Instance.CheckRateUs();
        }
    }
}

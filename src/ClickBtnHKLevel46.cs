/*
 * Drives the level's clickable machines: the shaved-ice maker, the cookie oven, the cream
 * dispenser, the ice-bar freezer, the cash register and the paper stack, plus two sub-BGM
 * triggers. Each Press method walks up the hierarchy from the clicked button to find its machine,
 * rejects the click when the scene isn't ready, and then starts a shake through StartShake.
 * StartShake stores the frame timer in mCurTimer and passes its trailing values to an EndShake
 * handler. That handler restores the machine's start position, spawns or updates the product and
 * clears mCurTimer. The cream dispenser also runs a mask timer so the cream's visible height
 * follows its tween.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ClickBtnHKLevel46 : BaseClickBtn
{
    /// <summary>
    /// Holds the id that Util.PlayMusic returns through its callback for the freezer loop, so that
    /// EndShakeIceBarMachine can stop that exact sound.
    /// </summary>
    private string mCurIceBarMachineSound;
    
    public void PlayMusic()
    {
        // Plays the current level's "melody" sub-track; PlayBgm below differs only in asking for
        // "bgm".
        Util.PlaySubBGM(GameObject.Find("GameUI").GetComponent<UIController>().nowLevel, "melody");
    }
    public void PlayBgm()
    {
        Util.PlaySubBGM(GameObject.Find("GameUI").GetComponent<UIController>().nowLevel, "bgm");
    }
    /// <summary>
    /// 点击了：刨冰机
    /// </summary>
    public void PressShavedIce()
    {
        // The button sits two levels below the machine, which holds BoxCup/Pos for the cup and
        // BoxFruit/Pos for the fruit.
        Transform ice_machine = transform.parent.parent;
        Transform cup_pos = ice_machine.Find("BoxCup/Pos");
        
        // <1：没有拿出 杯子
        if (cup_pos.childCount < 1) {
            // Each rejected press clears mNeedDoStateNext before returning.
            mNeedDoStateNext = false;
            return;
        }
        // >0:杯子已经加过了冰
        if (cup_pos.GetChild(0).Find("Box/Pos").childCount > 0) {
            mNeedDoStateNext = false;
            return;
        }
        // The guards run in a fixed order: cup present, cup still empty, fruit present; the first
        // failure ends the press.
        Transform fruit_pos = ice_machine.Find("BoxFruit/Pos");
        // <1:没有拿出 水果
        if (fruit_pos.childCount < 1)
        {
            mNeedDoStateNext = false;
            return;
        }
        float startX = ice_machine.localPosition.x;

        // The shake and both fades below use CreamMachineShakeSec, so the fruit disappears and the
        // jam appears over the same span as the shake.
        StartShake(ice_machine, startX, ShakeXFrameFun, EndShakeShavedIceMachine, startX);
        Transform fruit = fruit_pos.GetChild(0);
        Image fruit_bg = fruit.Find("Model").GetComponent<Image>();
        // Once the fruit has faded out, its alpha goes back to 1 and it returns to its drag tool's
        // preParent, so it can be used again.
        fruit_bg.DOFade(0, Level46Const.CreamMachineShakeSec).OnComplete(() =>
        {
            DragToolLevel46 tempScript = fruit.GetComponent<DragToolLevel46>();
            Image bg = fruit.Find("Model").GetComponent<Image>();
            Color bgColor = bg.color;
            bgColor.a = 1;
            bg.color = bgColor;
            fruit.SetParent(tempScript.preParent);
            tempScript.ResetPosition();
        });
        
        // The color comes from the fruit's name. For example, "Obj_25_3_b" becomes "3_b", is cut
        // at the underscore to "3" and gives FruitsColor index 2; a name without a suffix is used
        // as it is.
        string name = fruit.name.Substring("Obj_25_".Length);
        int indexOf = name.IndexOf("_");
        if (indexOf >= 0)
        {
            name = name.Substring(0, indexOf);
        }
        int color_index = int.Parse(name) - 1;
        Color color = HKTools.HexToColor(Level46Const.FruitsColor[color_index]);
        color.a = 0;
        // 生成水果酱
        GameObject jam = HKTools.CreateClone(ice_machine.Find("Obj_39_std"), cup_pos.GetChild(0).Find("Box/Pos"), Vector3.zero);
        jam.transform.localScale = Vector3.zero;
        Image jamImg = jam.transform.Find("Model").GetComponent<Image>();
        jamImg.color = color;
        jamImg.DOFade(1, Level46Const.CreamMachineShakeSec);
        jam.transform.DOScale(Vector3.one, Level46Const.CreamMachineShakeSec);
        // Raycasts are off on the cup and the jam while the machine shakes;
        // EndShakeShavedIceMachine turns them back on.
        cup_pos.GetChild(0).GetComponent<Image>().raycastTarget = false;
        jam.GetComponent<Image>().raycastTarget = false;
    }
    /// <summary>
    /// 点击了曲奇机
    /// </summary>
    public void PressCookie()
    {
        Transform cokie_machine = transform.parent.parent.parent;
        Transform cookie_pos = cokie_machine.Find("CookiePos");
        // The Obj_15_ templates that EndShakeCookieMachine clones from are themselves children of
        // CookiePos, so this count includes them. With three templates, a fourth child means a
        // cookie is already out.
        if (cookie_pos.childCount > 3)
        {
            mNeedDoStateNext = false;
            return;
        }
        Transform states = cokie_machine.Find("States");
        states.Find("Free").gameObject.SetActive(false);
        states.Find("Work").gameObject.SetActive(true);
        ClickBtnHKLevel46 tempScript;
        // All three Close buttons are blocked while the oven works; EndShakeCookieMachine unblocks
        // them.
        for (int i = 0; i < 3; i++)
        {
            tempScript = cokie_machine.Find("Btn" + (i+1) + "/States/Close").GetComponent<ClickBtnHKLevel46>();
            tempScript.SetBlock(true);
        }
        float startX = cokie_machine.localPosition.x;
        
        StartShake(cokie_machine, startX, ShakeXFrameFun, EndShakeCookieMachine, startX);
    }
    /// <summary>
    /// 点击奶油机
    /// </summary>
    public void PressCreamMachine()
    {
        // mNeedDoStateNext stays false on every early return and becomes true only once the cream
        // starts to move.
        mNeedDoStateNext = false;
        MyDebug.Print("ClickBtnHKLevel2.PressCreamMachine");
        Transform closeNode = transform.parent.Find("Close");
        Transform cream_machine = transform.parent.parent;
        DragToolLevel46 comp = cream_machine.GetComponent<DragToolLevel46>();
        Transform toMove = cream_machine.Find("Cream");
        Vector3 endPosition = cream_machine.Find("EndPos").localPosition;
        // An active Cream node means a dispense is already running.
        if (toMove.gameObject.activeSelf)
        {
            return;
        }
        Transform cup_pos = cream_machine.Find("Box/Pos");
        if (cup_pos.childCount<1)
        {// =0：没有放上杯子 
            return;
        }
        // Box's first child is checked for content, so a cup without ice or jam is turned away.
        if (cup_pos.GetChild(0).Find("Box").GetChild(0).childCount < 1)
        {// =0：杯子内没有加冰
            return;
        }
        cream_machine.Find("States/Open/Cover").gameObject.SetActive(true);
        cream_machine.Find("Cap").gameObject.SetActive(false);
        Transform mask = cream_machine.Find("Mask");
        // With opposite set to true, the mask shrinks as the cream descends; the return trip in
        // EndShakeIceCreamMachine passes false.
        CreamMachineMask(mask, RefreshMaskFun, toMove, toMove.localPosition.y, endPosition.y, true);
        mNeedDoStateNext = true;
        toMove.gameObject.SetActive(true);
        // The Y shake starts only after the cream reaches EndPos. closeNode is passed as the extra
        // value, so the end handler can switch it to its Finish state.
        toMove.DOLocalMoveY(endPosition.y, Level46Const.CreamMachineUpDownSec).OnComplete(() =>
        {
            Transform machine = transform.parent.parent;
            float curY = machine.localPosition.y;
            StartShake(machine, curY, ShakeYFrameFun, EndShakeIceCreamMachine, curY, closeNode);
        });
    }
    /// <summary>
    /// 按下了收羮机
    /// </summary>
    public void PressCashMachine()
    {
        Text txt = transform.parent.Find("States/Open/Txt").GetComponent<Text>();
        // Shows a random value between the configured minimum and maximum in the open state's
        // text.
        HKTools.RanFloat(txt, Level46Const.CashMachineMinShowValue, Level46Const.CashMachineMaxShowValue, 1);
    }
    /// <summary>
    /// 点击纸图标
    /// </summary>
    public void PressPaper()
    {
        Transform pos = transform.Find("Pos");
        Vector3 localPos = pos.localPosition;
        // The first child of Pos is the template, and each clone is added to Pos next to it before
        // it starts falling on the drag layer.
        Transform paper = HKTools.CreateClone(pos.GetChild(0), pos, Vector3.zero).transform;
        paper.GetComponent<DragToolLevel46>().StartFall();
        paper.gameObject.layer = LayerMask.NameToLayer("DragLayer");
    }
    /// <summary>
    /// 点击了：制作冰条的机器
    /// </summary>
    /// <param name="id"></param>
    public void PressIceBarMachine(int id)
    {
        // A timer that is still running means the freezer is mid-shake, so repeated clicks are
        // ignored until EndShakeIceBarMachine clears it.
        if (mCurTimer != null)
        {
            return;
        }
        Transform toShake = transform.parent.parent;
        
        Transform born_node = toShake.Find("BornNode");
        
        // The id is cleared before the new loop starts, so an old id is never stopped twice; the
        // callback fills it in for the end handler.
        mCurIceBarMachineSound = null;
        
        Util.PlaySoundName("Click button");
        Util.PlayMusic("Freezer running", (str)=>
        {
            mCurIceBarMachineSound = str;
        }, 1,true);
        
        MyDebug.Print("PressIceBarMachine " + id);
        float startX = toShake.localPosition.x;
        // id picks the IceBars child that will be cloned; it reaches the end handler as param[1].
        StartShake(toShake, startX, ShakeXFrameFun, EndShakeIceBarMachine, startX, id);
    }
    /// <summary>
    /// 播放抖动 摇动效果
    /// </summary>
    /// <param name="param"></param>
    void ShakeXFrameFun(params System.Object[] param)
    {
        Transform obj = (Transform)param[0];
        float oldX = (float)param[1];

        MyDebug.Print("ClickBtnHKLevel2.ShakeXFrameFun " + obj.name + " " + oldX);
        Vector3 ticketPanelPos = obj.localPosition;
        oldX = ticketPanelPos.x - oldX;
        float ranF = HKTools.GetRanF(-Level46Const.CreamMachineShakeDistance, Level46Const.CreamMachineShakeDistance);
        if (oldX > Level46Const.CreamMachineShakeDistance)
        {
            ranF = -Mathf.Abs(ranF);
        }
        else if (oldX < -Level46Const.CreamMachineShakeDistance)
        {
            ranF = Mathf.Abs(ranF);
        }
        
        ticketPanelPos.x += ranF;
        obj.localPosition = ticketPanelPos;
    }
    /// <summary>
    /// 播放抖动 敲击效果
    /// </summary>
    /// <param name="param"></param>
    void ShakeYFrameFun(params System.Object[] param)
    {
        Transform obj = (Transform)param[0];
        float oldY = (float)param[1];

        MyDebug.Print("ClickBtnHKLevel2.ShakeFrameFun " + obj.name + " " + oldY);
        Vector3 pos = obj.localPosition;
        oldY = pos.y - oldY;
        float ranF = HKTools.GetRanF(-Level46Const.CreamMachineShakeDistance, Level46Const.CreamMachineShakeDistance);
        if (oldY > Level46Const.CreamMachineShakeDistance)
        {
            ranF = -Mathf.Abs(ranF);
        }
        else if (oldY < -Level46Const.CreamMachineShakeDistance)
        {
            ranF = Mathf.Abs(ranF);
        }
        
        pos.y += ranF;
        obj.localPosition = pos;
        if (obj.name == "Obj_19")
        {
            var child_2 = obj.parent.Find("Obj_19_Bg");
            Vector3 child_2Pos = child_2.localPosition;
            child_2Pos.y += ranF;
            child_2.localPosition = child_2Pos;
        }
    }

    /// <summary>
    /// The pressed button is identified by matching transform against each Btn's Close node; its
    /// 1-based index picks the Obj_15_ template to clone. The oven's X goes back to its start
    /// value, and all three buttons are reset and unblocked.
    /// </summary>
    void EndShakeCookieMachine(params System.Object[] param)
    {
        mCurTimer = null;
        float x = (float)param[0];
        Transform parent = transform.parent.parent.parent;
        int activeIndex = -1;
        Transform btnNode;
        for (int i = 0; i < 3; i++)
        {
            btnNode= parent.Find("Btn" + (i+1) + "/States/Close");
            btnNode.gameObject.SetActive(true);
            btnNode.parent.Find("Open").gameObject.SetActive(false);
            btnNode.GetComponent<ClickBtnHKLevel46>().SetBlock(false);
            if (btnNode == transform)
            {
                activeIndex = i + 1;
            }
        }

        parent.Find("States/Free").gameObject.SetActive(true);
        parent.Find("States/Work").gameObject.SetActive(false);
        MyDebug.Print("EndShakeCookieMachine " + activeIndex);
        Transform cookie_pos = parent.Find("CookiePos");
        
        HKTools.CreateClone(cookie_pos.Find("Obj_15_"+activeIndex), cookie_pos, Vector3.zero).SetActive(true);
        Vector3 pos = parent.localPosition;
        pos.x = x;
        parent.localPosition = pos;
    }
    /// <summary>
    /// 结束抖动事件
    /// </summary>
    /// <param name="param"></param>
    void EndShakeIceCreamMachine(params System.Object[] param)
    {
        
        mCurTimer = null;
        float startPos = (float)param[0];
        Transform milk_machine = (Transform)param[1];
        milk_machine.Find("Free").gameObject.SetActive(false);
        milk_machine.Find("Finish").gameObject.SetActive(true);
        Transform obj_machine = transform.parent.parent;
        Transform cover = obj_machine.Find("States/Open/Cover");
        cover.gameObject.SetActive(false);
        
        Transform cup = obj_machine.Find("Box/Pos").GetChild(0);
        Transform cup_box = cup.Find("Box");
        cup_box.GetComponent<BeCollide>().SetCanAdd(false);
        Transform tempObj= cup_box.Find("Pos").GetChild(0);
        // The name is not cut at any further underscore here, so this first child must be named
        // "Obj_25_" followed by a number only.
        int colorIndex=int.Parse(tempObj.name.Substring("Obj_25_".Length))-1;
        Transform cream=cup.Find("Cream");
        Color c= HKTools.HexToColor(Level46Const.FruitsColor[colorIndex]);
        cream.gameObject.SetActive(true);
        cream.Find("Img").GetComponent<Image>().color = c;
        cream.Find("DragCream/Obj_7/1").GetComponent<Image>().color = c;
        tempObj.GetComponent<DragToolLevel46>().ResetPosition();
        
        Vector3 pos = obj_machine.localPosition;
        var child_2 = obj_machine.parent.Find("Obj_19_Bg");
        Vector3 child_2Pos = child_2.localPosition;
        // Example: if the machine ended 3 units above its start, startPos - pos.y is -3, and the
        // background drops 3 along with it.
        child_2Pos.y += startPos - pos.y;
        child_2.localPosition = child_2Pos;
        
        pos.y = startPos;
        obj_machine.localPosition = pos;
        Transform moveCreamCap = obj_machine.Find("Cream");
        Vector3 startPosition = obj_machine.Find("StartPos").localPosition;
        Transform mask = obj_machine.Find("Mask");
        CreamMachineMask(mask, RefreshMaskFun, moveCreamCap, moveCreamCap.localPosition.y, startPosition.y, false);
        moveCreamCap.DOLocalMoveY(startPosition.y, Level46Const.CreamMachineUpDownSec).OnComplete(delegate
        {
            moveCreamCap.gameObject.SetActive(false);
            Transform states = obj_machine.Find("States");
            GameObject close=states.Find("Close").gameObject;
            GameObject open=states.Find("Open").gameObject;
            close.SetActive(true);
            open.gameObject.SetActive(false);
            
            obj_machine.Find("Cap").gameObject.SetActive(true);
        });
    }
    /// <summary>
    /// 结束抖动事件
    /// </summary>
    /// <param name="param"></param>
    void EndShakeIceBarMachine(params System.Object[] param)
    {
        //结束音效
        if (!string.IsNullOrEmpty(mCurIceBarMachineSound))
        {
            // Stops the freezer loop by the id captured in PressIceBarMachine, then clears it.
            AudioManager.Instance.StopMusicByGUID(mCurIceBarMachineSound);
            mCurIceBarMachineSound = null;
        }
        float startPos = (float)param[0];
        int id = (int)param[1];
        Transform ice_machine = transform.parent.parent;
        ice_machine.Find("States/Open").gameObject.SetActive(false);
        ice_machine.Find("States/Close").gameObject.SetActive(true);
        Transform ice_node = ice_machine.Find("IceBars");
        Transform born_node = ice_machine.Find("BornNode");
        Transform target = ice_node.GetChild(id);
        Vector3 pos = ice_machine.Find("StartPos").position;
        //生成一个冰条
        Transform ice = HKTools.CreateClone(target, born_node, pos, false).transform;
        Transform model = ice.Find("Model");
        int index = HKTools.GetRan(model.childCount);
        model.GetChild(index).gameObject.SetActive(true);
        //恢复机器的位置
        Vector3 newPos = ice_machine.localPosition;
        newPos.x = startPos;
        ice_machine.localPosition = newPos;
        
        ice.transform.DOMove(born_node.position, 0.16f);
        
        Util.PlaySoundName("bread fall");



        // mCurTimer is cleared last, so PressIceBarMachine accepts clicks again.
        mCurTimer = null;
    }
    /// <summary>
    /// Shows the button's closed state, turns raycasts back on for the cup and the first item in
    /// its Box/Pos, and returns the machine's X to its start value.
    /// </summary>
    void EndShakeShavedIceMachine(params System.Object[] param)
    {
        float startPos = (float)param[0];
        Transform btnNode = transform.parent;
        btnNode.Find("Close").gameObject.SetActive(true);
        btnNode.Find("Open").gameObject.SetActive(false);
        Transform ice_machine = btnNode.parent;
        Transform cup = ice_machine.Find("BoxCup/Pos").GetChild(0);
        cup.GetComponent<Image>().raycastTarget = true;
        cup.Find("Box/Pos").GetChild(0).GetComponent<Image>().raycastTarget = true;
        //恢复机器的位置
        Vector3 newPos = ice_machine.localPosition;
        newPos.x = startPos;
        ice_machine.localPosition = newPos;
        mCurTimer = null;
    }
    void RefreshMaskFun(params System.Object[] param)
    {
        RectTransform obj = (RectTransform)param[0];
        Transform moveObj = (Transform)param[1];
        float start = (float) param[2];
        float end = (float) param[3];
        bool opposite = (bool) param[4];

        // recent is the share of the path already travelled. For example, start 0, end 100 and Y
        // 25 give 0.25, so the height becomes 0.25 × the first child's preferred height, or 0.75 ×
        // that height when opposite is true.
        float recent = (moveObj.localPosition.y - start) / (end - start);
        float solidH = obj.GetChild(0).GetComponent<Image>().preferredHeight;
        Vector2 size = obj.sizeDelta;
        if (!opposite)
        {
            size.y = solidH * recent;
        }
        else
        {
            size.y = solidH * (1 - recent);
        }

        obj.sizeDelta = size;
    }
    /// <summary>
    /// 开启抖动效果
    /// </summary>
    /// <param name="source"></param>
    /// <param name="start"></param>
    void StartShake(Transform source, float start, CallbackU shakeFun, CallbackU endFun, params System.Object[] param)
    {
        // The frame function gets {source, start}, while endFun is handed param in the order each
        // EndShake handler reads it. The timer is kept in mCurTimer, which those handlers clear.
        CallbackUData fun = new CallbackUData(shakeFun, new object[] {source, start});
        mCurTimer = HKTools.AddFrameTimer(source, "shake", AddSameTimerOperateType.None, 0, fun,
            Level46Const.CreamMachineShakeSec, endFun, param);
    }
    void CreamMachineMask(Transform source, CallbackU frameFun, Transform cream, float startY, float endY,bool opposite)
    {
        // This timer runs for CreamMachineShakeSec, calls RefreshMaskFun with the mask, cream and
        // travel range, and has no end callback.
        CallbackUData fun = new CallbackUData(frameFun, new object[] {source, cream, startY ,endY ,opposite});
        HKTools.AddFrameTimer(source, "CreamMachineMask", AddSameTimerOperateType.None, 0, fun,
            Level46Const.CreamMachineShakeSec, null);
    }
}

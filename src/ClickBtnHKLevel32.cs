/*
 * Button handlers for level 32 scene objects, each acting on nearby transforms found by name. They
 * toggle covers and seats, fade or shake state images, open a box of medicines, switch background
 * music and drop a fresh paper. Several handlers set mNeedDoStateNext or call DoNextState to steer
 * the base class's state flow. PressClock keeps its shake timer in mTimer so that a later press
 * can remove it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class ClickBtnHKLevel32 : BaseClickBtnBase32
{
    private string mCurIceBarMachineSound;
    private MyTimer mTimer;
    public void OpenDessertPlate()
    {
        Transform cover = transform.parent.Find("Cover");
        if (cover.gameObject.activeSelf)
        {
            cover.gameObject.SetActive(false);
        }
        else
        {
            cover.gameObject.SetActive(true);

        }
    }
    /// <summary>
    /// Toggles exactly as OpenDessertPlate does, but acts on a Cover two levels up rather than on a
    /// sibling.
    /// </summary>
    public void CloseDessertPlate()
    {
        Transform cover = transform.parent.parent.Find("Cover");
        if (cover.gameObject.activeSelf)
        {
            cover.gameObject.SetActive(false);
        }
        else
        {
            cover.gameObject.SetActive(true);

        }
    }

    public void PressWheelchair()
    {
        Transform sitroom = transform.parent.Find("sitroom");
        if (sitroom.gameObject.activeSelf)
        {
            // An occupied seat stays open: SetCanPlaySound gets false and mNeedDoStateNext is
            // cleared. An empty seat is hidden.
            if (sitroom.childCount < 1)
            {
                sitroom.gameObject.SetActive(false);
                this.SetCanPlaySound(true);
            }
            else
            {
                this.SetCanPlaySound(false);
                mNeedDoStateNext = false;
            }
        }
        else
        {
            sitroom.gameObject.SetActive(true);

        }
    }

    public void PressWashWater()
    {
        Component open = transform.parent.Find("States/Open");
        Image image = open.GetComponent<Image>();
        Color c = image.color;
        c.a = 1;
        image.color = c;
        // Both branches start the image from full alpha and call DoNextState after a two-second
        // fade. When Open is already showing, earlier tweens on the image are killed and
        // mNeedDoStateNext is cleared first.
        if (open.gameObject.activeSelf)
        {
            DOTween.Kill(image);
            mNeedDoStateNext = false;
            image.DOFade(0, 2).OnComplete(() =>
            {
                this.DoNextState();
            });
        }
        else
        {
            image.DOFade(0, 2).OnComplete(() =>
            {
                DoNextState();
            });
        }
    }

    public void PressClock()
    {
        // The local variable named transform holds the parent, not this button.
        Transform transform = this.transform.parent;
        if(transform.Find("States/Open").gameObject.activeSelf == false)
        {
            mTimer = MyTween.DoShakeLocalX(transform, -1);
        }
        else
        {
            HKTools.RemoveTimer(transform, mTimer);
            mTimer = null;
        }
    }



    public void OpenMedicalBox()
    {
        Util.PlaySoundName("Open box");

        Transform boxRoot = transform.parent;
        Transform meds = boxRoot.Find("Medicals");
        Transform poses = boxRoot.Find("ChildrenPos");

        int posIndex = 0;
        for (int i = 0; i < meds.childCount; ++i)
        {
            Transform child = meds.GetChild(i);
            child.localPosition = poses.GetChild(posIndex).localPosition;
            child.SetParent(boxRoot.parent);
            child.gameObject.SetActive(true);
            // SetParent removes the child from meds, so decrementing i keeps reading index 0 while
            // posIndex walks the slots. Three medicines, for example, land at ChildrenPos slots 0,
            // 1 and 2. ChildrenPos needs at least as many children as meds.
            i--;
            posIndex++;
        }

        boxRoot.gameObject.SetActive(false);
    }

    public void PlayMusic()
    {
        Util.PlaySubBGM(HKTools.GetUIController().nowLevel, "Joyful");
        ParticleSystem ps = this.transform.parent.Find("Open").Find("1").GetComponent<ParticleSystem>();
        ps.Clear(true);
        ps.DOKill(false);
        ps.DORestart(true);
    }

    public void PlayBgm()
    {
        Util.PlaySubBGM(HKTools.GetUIController().nowLevel, "bgm");
    }

    public void PressPaper()
    {

        Transform states = transform.Find("Pos");
        Transform init = states.GetChild(0);

        // Clones the first child of Pos and hands the clone to StartFall so that it drops as a
        // physics object.
        GameObject ww = HKTools.CreateClone(init, states, Vector3.zero, true);
        Transform cont = ww.transform;
        cont.SetParent(states.parent.parent);
        cont.GetComponent<DragToolLevel32>().StartFall();


        cont.gameObject.layer = LayerMask.NameToLayer("DragLayer");
    }
}

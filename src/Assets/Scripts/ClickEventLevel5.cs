/*
 * Handles the clickable props of one game scene: lights, doors, an elevator-style door pair,
 * particle effects, a ringing phone and screens, each toggled with a matching sound. OnCSCall
 * takes a numeric string code and, for codes 63, 153 and 154, flips an on/off child object and
 * saves its new state through SQLite under the parent object's name and the controller's AppId.
 * The public OnClick methods are meant to be wired to UI events and read their state from which
 * child objects are active. Looping sounds are started with Util.PlayMusic, whose callback hands
 * back a GUID that this class keeps so it can later stop that sound.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using SQLiteExtension;
using System.Collections.Generic;

public class ClickEventLevel5 : ClickEvent
{
    /// <summary>
    /// Set in Awake from a fixed hierarchy path; if that path is missing, Find returns null and
    /// reading transform throws.
    /// </summary>
    Transform cont;

    [Header("-------------------------------------")]
    public GameObject[] gameObjects;

    public Sprite[] sprite;
    /// <summary>
    /// GUID of the most recent sound started by OnClickParticleSystem or OnClickGameObject, cleared
    /// when that same sound is stopped.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// GUID of the spray sound in the "83" branch, kept only until its 0.5 s tween completes.
    /// </summary>
    public string currentSound1;
    /// <summary>
    /// Maps each toggled object to the GUID of the looping sound it started, so turning that object
    /// off stops its own sound and not whichever one was started last.
    /// </summary>
    private readonly Dictionary<GameObject, string> toggleSounds = new Dictionary<GameObject, string>();

    /// <summary>
    /// Stops and forgets the sound recorded for target; does nothing if none was recorded. For
    /// example, with two particle systems started in turn, currentSound holds the second one's
    /// GUID, so stopping the first stops its sound but leaves currentSound unchanged.
    /// </summary>
    private void StopToggleSound(GameObject target)
    {
        string guid;
        if (!toggleSounds.TryGetValue(target, out guid)) return;
        toggleSounds.Remove(target);
        if (!string.IsNullOrEmpty(guid)) AudioManager.Instance.StopMusicByGUID(guid);
        if (this.currentSound == guid) this.currentSound = null;
    }

    void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    public bool isOn = true;
    public override void OnCSCall(string num, GameObject obj)
    {
       
        // Code 63: the old active state of the sibling "knife" picks the sound, and its inverse,
        // the new state, is what gets saved.
        if (num == "63")
        {
            bool targetIsClose = obj.transform.parent.Find("knife").gameObject.activeSelf;
            obj.transform.parent.Find("knife").gameObject.SetActive(!targetIsClose);
            if (targetIsClose)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !targetIsClose);
        }
        else if (num == "83")
        {
            // The GUID comes back through the callback; the completion handler below stops it only
            // if it has been set by then.
            Util.PlayMusic("Butter spray", (str) => { currentSound1 = str; });
            obj.transform.parent.Find("Pen").gameObject.SetActive(true);
            // The button stays disabled for the 0.5 s tween, so a second click can't start an
            // overlapping spray.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("Pen").gameObject.SetActive(false);
                if (!string.IsNullOrEmpty(this.currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(this.currentSound1);
                    this.currentSound1 = null;
                }
            });
        }
        else if (num == "153")
        {
            // Each DOLocalRotate to zero here works as a 0.5 s timer: its OnComplete re-enables a
            // button, so every button in the group stays locked while the doors slide.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
             {
                 obj.GetComponent<Button>().enabled = true;
             });

            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
            });

            // targetIsOpne is the state before the click; true means the door is now being closed.
            var targetIsOpne = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!targetIsOpne);
            if (targetIsOpne)
            {
                Util.PlaySoundName("elevator door close");
                // SetRelative moves each half by 150 from where it is now, so closing must always
                // follow opening; toggling the "open" flag on each click keeps the moves
                // alternating.
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                // The "GameObject" child is hidden only after the 0.5 s close finishes, but it is
                // shown at once when opening.
                obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
                 {
                     obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
                 });
            }
            else
            {
                Util.PlaySoundName("elevator door close");
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !targetIsOpne);
        }
        else if (num == "154")
        {
            // Code 154 locks the same group of buttons, including those of "153", for 0.5 s, so
            // the door can't be clicked mid-move.
            obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
            });
            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
            });

            // bull is the state of "1_1" before the click; this switch then drives the "153" door
            // to match its new state.
            var bull = obj.transform.parent.Find("1_1").gameObject.activeSelf;

            obj.transform.parent.Find("1_1").gameObject.SetActive(!bull);
            if (bull)//关闭
            {
                Util.PlaySoundName("button switch");
                // The door is closed only if it is open, and opened only if it is closed below, so
                // the relative mask moves never run twice in a row in the same direction.
                if (obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                    obj.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
                    {
                        obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(false);
                    });
                }

            }
            else
            {
                Util.PlaySoundName("button switch");
                if (!obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative(true).SetEase(Ease.Linear).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(true);
                }
            }
            // Only this switch's state is saved here, not the state of the door it moves.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !bull);
        }
    }

    /// <summary>
    /// Toggles the light object and picks its sound from optional "openSoundName" or
    /// "closeSoundName" children, falling back to a default name.
    /// </summary>
    public void OnClickLight(Transform targetLight)
    {
        #region 有开关音效
        targetLight.gameObject.SetActive(!targetLight.gameObject.activeSelf);
        if (targetLight.gameObject.activeSelf)
        {
            this.PlaySoundToTrans(targetLight.Find("openSoundName"), "light switch");
        }
        else
        {
            this.PlaySoundToTrans(targetLight.Find("closeSoundName"), "13 - light_off（关灯）");
        }
        #endregion
    }
    public void OnClickDoorToAnim(Transform door)
    {
        // Clicks are ignored while the animation is playing, so a door can't be reversed halfway.
        if (door.GetComponent<Animation>() == null || door.GetComponent<Animation>().isPlaying) return;

        Animation anim = door.GetComponent<Animation>();
        // The active state of the "isOpen" child is the door's logical state; it is flipped first
        // and then read to choose the direction.
        var targetIsClose = door.Find("isOpen").gameObject;
        targetIsClose.SetActive(!targetIsClose.activeSelf);
        if (targetIsClose.activeSelf)
        {
            anim[anim.clip.name].speed = 1f;
            anim.Play();
            this.PlaySoundToTrans(door.Find("openSoundName"), "Open and close door");
        }
        else
        {
            // Closing plays the same clip backwards: time starts at the clip's end and speed -1
            // runs it back to 0.
            anim[anim.clip.name].time = anim.clip.length;
            anim[anim.clip.name].speed = -1f;//播放动画的方向
            anim.Play();
            this.PlaySoundToTrans(door.Find("closeSoundName"), "Open and close door");
        }
    }
    /// <summary>
    /// Image-based door: swaps the "open" and "close" children instead of animating.
    /// </summary>
    public void OnClickDoorToImg(Transform targetdoor)
    {
        var targetIsClose = targetdoor.Find("isOpen").gameObject;
        targetIsClose.SetActive(!targetIsClose.activeSelf);
        if (targetIsClose.activeSelf)//需要打开
        {
            targetdoor.Find("open").gameObject.SetActive(true);//打开门的附属物显示的图片
            targetdoor.Find("close").gameObject.SetActive(false);//关闭门的附属物显示的图片

            this.PlaySoundToTrans(targetdoor.Find("openSoundName"), "Open and close door");
            // This named object also enables three shelf colliders while open and disables them
            // while closed, so its shelf contents can only be hit with the door open.
            if (targetdoor.name == "083_refrigerator")//特别处理的
            {
                targetdoor.Find("shelf").Find("bgcollider_5").GetComponent<BoxCollider2D>().enabled = true;
                targetdoor.Find("shelf").Find("bgcollider_6").GetComponent<BoxCollider2D>().enabled = true;
                targetdoor.Find("shelf").Find("bgcollider_7").GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else
        {
            //关闭
            targetdoor.Find("open").gameObject.SetActive(false);//打开门的附属物显示的图片
            targetdoor.Find("close").gameObject.SetActive(true);//关闭门的附属物显示的图片

            this.PlaySoundToTrans(targetdoor.Find("closeSoundName"), "Open and close door");
            if (targetdoor.name == "083_refrigerator")
            {
                targetdoor.Find("shelf").Find("bgcollider_5").GetComponent<BoxCollider2D>().enabled = false;
                targetdoor.Find("shelf").Find("bgcollider_6").GetComponent<BoxCollider2D>().enabled = false;
                targetdoor.Find("shelf").Find("bgcollider_7").GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Play and stop are paired with starting a looping sound named after the particle object and
    /// stopping it through toggleSounds.
    /// </summary>
    public void OnClickParticleSystem(ParticleSystem targetPar)
    {
        if (targetPar.isPlaying)
        {
            targetPar.Stop();
            StopToggleSound(targetPar.gameObject);
        }
        else
        {
            targetPar.Play();
            // The callback records the GUID both as the latest sound and under this object, which
            // StopToggleSound later looks up.
            Util.PlayMusic(targetPar.gameObject.name, (str) => { currentSound = str; toggleSounds[targetPar.gameObject] = str; });
        }
    }

    /// <summary>
    /// Same pairing as OnClickParticleSystem, but for any GameObject; the object's name is the
    /// sound name.
    /// </summary>
    public void OnClickGameObject(GameObject targetObj)
    {
        if (targetObj.activeSelf)
        {
            targetObj.SetActive(false);
            StopToggleSound(targetObj);
        }
        else
        {
            targetObj.SetActive(true);
            Util.PlayMusic(targetObj.gameObject.name, (str) => { currentSound = str; toggleSounds[targetObj] = str; });
        }
    }
    /// <summary>
    /// Only starts the effect, never stops it; the sound is a one-shot and no GUID is kept.
    /// </summary>
    public void OnClickParticleSystemOnce(ParticleSystem targetPar)
    {
        if (!targetPar.isPlaying)
        {
            targetPar.Play();
            Util.PlaySoundName(targetPar.gameObject.name);
        }
    }

    public void OnClickPhone(Transform phone)
    {
        // Stops any ring still playing and kills running tweens on the phone, so a new click
        // restarts the shake instead of stacking a second chain.
        phone.GetComponent<DragToolLevel5>().StopCurrentSound();
        phone.DOKill();
        Util.PlayMusic("ring", (str) => { phone.GetComponent<DragToolLevel5>().currentSound = str; });
        phone.localEulerAngles = Vector3.zero;
        // Six 0.2 s swings between +15 and -15 degrees, about 1.2 s in total, after which the
        // rotation is reset and the ring stopped.
        phone.DOLocalRotate(Vector3.forward * 15, 0.2f).OnComplete(() =>
        {
            phone.DOLocalRotate(Vector3.forward * -15, 0.2f).OnComplete(() =>
            {
                phone.DOLocalRotate(Vector3.forward * 15, 0.2f).OnComplete(() =>
                {
                    phone.DOLocalRotate(Vector3.forward * -15, 0.2f).OnComplete(() =>
                    {
                        phone.DOLocalRotate(Vector3.forward * 15, 0.2f).OnComplete(() =>
                        {
                            phone.DOLocalRotate(Vector3.forward * -15, 0.2f).OnComplete(() =>
                            {
                                phone.localEulerAngles = Vector3.zero;
                                phone.GetComponent<DragToolLevel5>().StopCurrentSound();
                            });
                        });
                    });
                });
            });
        });
    }


    /// <summary>
    /// Cycles the children: the first child is hidden and moved last, and the new first child is
    /// shown. With children A, B, C, A is hidden, the order becomes B, C, A, and B is shown.
    /// </summary>
    public void OnClickChangeSprite(Transform target)
    {
        target.GetChild(0).gameObject.SetActive(false);
        target.GetChild(0).SetAsLastSibling();
        target.GetChild(0).gameObject.SetActive(true);

        // Substring(1, 2) takes the second and third characters of the name, e.g. "x50box" gives
        // "50"; a name shorter than three characters throws.
        if (target.gameObject.name.Substring(1, 2) == "50") Util.PlaySoundName("bottom_Save button");
        else if (target.gameObject.name.Substring(1, 2) == "18") Util.PlaySoundName("Horse walking 1sec");
        else if (target.gameObject.name.Substring(1, 2) == "72")
        {
            if (!target.gameObject.activeSelf) target.gameObject.SetActive(true);
            Util.PlaySoundName("bottom_Save button");
        }
        else if (target.gameObject.name.Substring(1, 2) == "75") Util.PlaySoundName("bottom_Save button");
        else if (target.gameObject.name.Substring(1, 2) == "76") Util.PlaySoundName("Top button_makeup session");
    }

    /// <summary>
    /// Shows only the first of the three screen objects; the target argument is not read.
    /// </summary>
    public void OnClickChangeScreen(Transform target)
    {
        gameObjects[0].SetActive(true);
        gameObjects[1].SetActive(false);
        gameObjects[2].SetActive(false);
        Util.PlaySoundName("42 button_home");
    }

    /// <summary>
    /// isOn starts true, so the first click hides all three screen objects and the next shows them
    /// again.
    /// </summary>
    public void OnClickScreenButton()
    {
        isOn = !isOn;
        if (!isOn)
        {
            gameObjects[0].SetActive(false);
            gameObjects[1].SetActive(false);
            gameObjects[2].SetActive(false);
        }
        else
        {
            gameObjects[0].SetActive(true);
            gameObjects[1].SetActive(true);
            gameObjects[2].SetActive(true);
        }
        Util.PlaySoundName("Arcade Game Start Button");
    }

    /// <summary>
    /// Flashes child 0 white over 0.1 s, then fades it out while child 1 flashes, about 0.3 s in
    /// all.
    /// </summary>
    public void OnClickDevice(Transform light)
    {
        light.GetChild(0).GetComponent<Image>().DOColor(Color.white, 0.1f).OnComplete(() =>
        {
            light.GetChild(0).GetComponent<Image>().DOColor(Color.clear, 0.1f);
            light.GetChild(1).GetComponent<Image>().DOColor(Color.white, 0.1f).OnComplete(() =>
            {
                light.GetChild(1).GetComponent<Image>().DOColor(Color.clear, 0.1f);
            });
        });
        Util.PlaySoundName("SFX - Sparks 03 Electricity");
    }


    /// <summary>
    /// A marker transform selects the sound by the name of its first child; with no marker or no
    /// children the default name is played, and a null default plays nothing.
    /// </summary>
    public void PlaySoundToTrans(Transform targetTransform, string defaultSoundName)
    {
        if (targetTransform == null || targetTransform.childCount == 0)
        {
            if (defaultSoundName != null) Util.PlaySoundName(defaultSoundName);
        }
        else
        {
            Util.PlaySoundName(targetTransform.GetChild(0).gameObject.name);
        }
    }

    /// <summary>
    /// Alcoholburner
    /// </summary>
    public void ClickAlcoholBurner(Transform targetLight)
    {
        targetLight.gameObject.SetActive(!targetLight.gameObject.activeSelf);
        if (targetLight.gameObject.activeSelf)
        {
            // Pausing the running rotation on each object before starting the new 1 s rotation
            // keeps the earlier tween from advancing alongside it.
            gameObjects[0].transform.DOPause();
            gameObjects[0].transform.DOLocalRotate(new Vector3(0, 0, 90), 1f);
            gameObjects[1].transform.DOPause();
            gameObjects[1].transform.DOLocalRotate(new Vector3(0, 0, 90), 1f);
        }
        else
        {
            gameObjects[0].transform.DOPause();
            gameObjects[0].transform.DOLocalRotate(new Vector3(0, 0, 0), 1f);
            gameObjects[1].transform.DOPause();
            gameObjects[1].transform.DOLocalRotate(new Vector3(0, 0, 0), 1f);
        }
        Util.PlaySoundName("Fire torch(short)");
    }
}

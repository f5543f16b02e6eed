/*
 * Handles clicks on the interactive props of one room scene and keeps their visible state in step
 * with each click. A click reaches OnCSCall with a string code and the clicked object. The code
 * picks which prop behaviour runs, and most behaviours act on the object's parent and its children
 * named "1", "1_1" and "1_2". Toggles usually write the new state to SQLite under the parent's
 * name. Timed effects run as chained DOTween tweens that keep the button disabled until the last
 * step ends. Sounds held open across clicks are tracked in GUID fields, and Awake caches the
 * scroll content that the printer uses as the parent for printed paper.
 */
using System;
using System.Collections;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SQLiteExtension;
using Random = UnityEngine.Random;

/// <summary>
/// Each prop's visible state lives in the active flags of its child objects rather than in fields
/// here, so reading a child's activeSelf is how a branch learns the current state.
/// </summary>
public class ClickEventLevel8 : ClickEvent
{
    /// <summary>
    /// Scroll view content transform cached in Awake; printed paper from code "63" is reparented
    /// under it.
    /// </summary>
    Transform cont;
    /// <summary>
    /// GUID of the looping guitar music started by code "56"; it is null or empty whenever no
    /// guitar music is tracked.
    /// </summary>
    string currentSound;

    /// <summary>
    /// GUID of the spray sound started by code "115", cleared when that sound is stopped.
    /// </summary>
    string currentSound1;
    string currentSound2;
    void Awake()
    {
        // The lookup is by absolute hierarchy path, so renaming any step of that path would leave
        // cont unset and break the printer branch.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }




    /// <summary>
    /// The branches are separate if statements, but all the codes are distinct strings, so one call
    /// runs at most one branch. A code that matches none does nothing. For toggles, the value
    /// stored with SetValue is the new state, which is the negation of the activeSelf read at the
    /// start of the branch.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Wobbles the parent to -10°, then +10°, then back to 0° (0.2 + 0.4 + 0.2 = 0.8 s). The
        // button stays disabled throughout so repeated clicks cannot start overlapping tweens.
        if (num == "5")//当前电脑没电
        {
            Util.PlaySoundName("wind chimes1");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;
                    });
                });
            });
        }


        if (num == "4")//开开关台灯
        {
            // Reads the state before flipping it, so activeSelf means "was on" in everything
            // below.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);


            if (activeSelf)
            {
                Util.PlaySoundName("button switch");
            }
            else
            {
                Util.PlaySoundName("button switch");
            }

            // Persists the state the lamp now shows, keyed by the parent object's name.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        // Cycles a three-state light: both off → "1_1" on → "1_2" on → both off. If both children
        // are somehow active, no condition matches, only the sound plays, and the state is left as
        // it is.
        if (num == "13")//点开关射灯
        {
            Util.PlaySoundName("switch");
            if (!obj.transform.parent.Find("1_1").gameObject.activeSelf &&
                !obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("1_1").gameObject.activeSelf &&
                     !obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                obj.transform.parent.Find("1_2").gameObject.SetActive(true);
            }
            else if (!obj.transform.parent.Find("1_1").gameObject.activeSelf &&
                     obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_2").gameObject.SetActive(false);
            }
        }

        if (num == "16")//点开关台灯
        {
            // "1_1" and "1" are set to opposite values, so exactly one of the two images shows
            // after the click, even if both started in the same state.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("1").gameObject.SetActive(activeSelf);

            if (activeSelf)
            {
                Util.PlaySoundName("Book_Close1");
            }
            else
            {
                Util.PlaySoundName("Book_Close1");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        if (num == "23")//点开关灯
        {
            // Plays the off sound when the light was on and the switch sound when it was off.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);

            if (activeSelf)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }


        // Only ever activates the spray child; nothing in this branch hides it again.
        if (num == "24")//点水壶喷水
        {
            Util.PlaySoundName("spray");
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
        }

        if (num == "26")//平板开关
        {
            // Same paired swap as the lamp in code "16": "1_1" takes the new state and "1" takes
            // the opposite.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("1").gameObject.SetActive(activeSelf);

            if (activeSelf)
            {
                Util.PlaySoundName("Book_Close1");
            }
            else
            {
                Util.PlaySoundName("Book_Close1");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        // Random.Range with int bounds excludes the upper bound, so the result is 0 or 1 and each
        // chime has an even chance.
        if (num == "27")//碰插排
        {
            if (Random.Range(0, 2) == 0)
            {
                Util.PlaySoundName("wind chimes1");
            }
            else
            {
                Util.PlaySoundName("wind chimes2");
            }

            obj.GetComponent<Button>().enabled = false;
            // Shakes "1_2" by relative X offsets of +10, -10, +5 and -5, which add up to zero. The
            // strip ends where it started after 0.2 + 3×0.15 = 0.65 s, as long as the button stays
            // disabled so no second shake can stack its offsets.
            obj.transform.parent.Find("1_2").DOLocalMoveX(10f, 0.2f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.Find("1_2").DOLocalMoveX(-10f, 0.15f).SetRelative().OnComplete(() =>
                {
                    obj.transform.parent.Find("1_2").DOLocalMoveX(5f, 0.15f).SetRelative().OnComplete(() =>
                    {
                        obj.transform.parent.Find("1_2").DOLocalMoveX(-5f, 0.15f).SetRelative().OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    });
                });
            });
        }

        if (num == "28")//碰主机
        {
            // Same relative shake as code "27" but larger (+30, -30, +15, -15) and applied to the
            // whole parent.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalMoveX(30f, 0.2f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.DOLocalMoveX(-30f, 0.15f).SetRelative().OnComplete(() =>
                {
                    obj.transform.parent.DOLocalMoveX(15f, 0.15f).SetRelative().OnComplete(() =>
                    {
                        obj.transform.parent.DOLocalMoveX(-15f, 0.15f).SetRelative().OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    });
                });
            });
        }

        if (num == "29")//吊扇开关
        {
            // When it turns on, the parent swings linearly from its current angle to -20° and
            // back, forever (loops -1, Yoyo). When it turns off, the angle snaps back to zero and
            // the tweens on the parent are killed so the swing cannot carry on.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                // The rotation is reset first and the tween is killed right after, so the next
                // frame finds no running tween to move the parent away from zero.
                obj.transform.parent.eulerAngles = Vector3.zero;
                obj.transform.parent.DOKill();
            }
            else
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -20), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
                    .OnComplete(() =>
                    {
                        obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 20), 1f).SetEase(Ease.Linear)
                            .SetLoops(-1, LoopType.Yoyo).OnComplete(() => { });
                    });
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        if (num == "30") //点相机
        {
            // The state is read before the coroutine starts. StartCoroutine runs directiondo up to
            // its first yield at once, so "1_1" is already active by the time the check below
            // runs.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            StartCoroutine(directiondo());

            IEnumerator directiondo()
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                yield return new WaitForSeconds(2f);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            }

            // Because activeSelf was captured earlier, the shutter sound plays only if the flash
            // was not already showing. A click during the 2 s window restarts the flash silently,
            // and the earlier coroutine still hides it when its own 2 s end.
            if (!activeSelf)
            {
                Util.PlaySoundName("camera");
            }
        }


        if (num == "41")//蜡烛开关
        {
            // Lit flame ("1_1") and unlit candle ("1") are set to opposite values. The sound
            // depends on the old state: blowing when it was lit, lighting when it was not.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("1").gameObject.SetActive(activeSelf);

            if (activeSelf)
            {
                Util.PlaySoundName("Blowing candles");
            }
            else
            {
                Util.PlaySoundName("lighting candle");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }


        if (num == "49")//抽屉
        {
            Util.PlaySoundName("Game Unlock 03");
            obj.GetComponent<Button>().enabled = false;
            // The wobble here rotates the child "1_1" and not the parent; the drawer contents
            // change only after the last rotation step finishes.
            obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
            {
                obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                {
                    obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;
                        // Moves the active child of "Mu" one step forward, 0 → 1 → 2 → 0. If none
                        // of the first three children is active, nothing changes.
                        if (obj.transform.parent.Find("Mu").GetChild(0).gameObject.activeSelf)
                        {
                            obj.transform.parent.Find("Mu").GetChild(0).gameObject.SetActive(false);
                            obj.transform.parent.Find("Mu").GetChild(1).gameObject.SetActive(true);
                        }
                        else if (obj.transform.parent.Find("Mu").GetChild(1).gameObject.activeSelf)
                        {
                            obj.transform.parent.Find("Mu").GetChild(1).gameObject.SetActive(false);
                            obj.transform.parent.Find("Mu").GetChild(2).gameObject.SetActive(true);
                        }
                        else if (obj.transform.parent.Find("Mu").GetChild(2).gameObject.activeSelf)
                        {
                            obj.transform.parent.Find("Mu").GetChild(2).gameObject.SetActive(false);
                            obj.transform.parent.Find("Mu").GetChild(0).gameObject.SetActive(true);
                        }
                    });
                });
            });
        }


        // Same 0.8 s wobble as code "5", with the guitar sound.
        if (num == "50") //点吉他
        {
            Util.PlaySoundName("crave");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;
                    });
                });
            });
        }

        if (num == "56")
        {
            // Toggles "1_1" and starts or stops looping guitar music to match.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);

            if (activeSelf)
            {
                // Stops the music only if a GUID was stored. The field is then cleared so a later
                // click cannot stop a GUID that was already stopped.
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                // The GUID arrives through the callback. currentSound holds a value only once
                // PlayMusic has invoked it.
                Util.PlayMusic("guitar", str => { currentSound = str; });
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        if (num == "63") //点机器人
        {
            // Printer: the button is disabled and the indicator children of "2" and "2_1" are
            // shown while the parent wobbles. The print happens after the 0.8 s wobble ends.
            Util.PlaySoundName("Printer 1");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("2").GetChild(0).gameObject.SetActive(true);
            obj.transform.parent.Find("2_1").GetChild(0).gameObject.SetActive(true);

            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;
                        obj.transform.parent.Find("2").GetChild(0).gameObject.SetActive(false);
                        obj.transform.parent.Find("2_1").GetChild(0).gameObject.SetActive(false);
                        //创建新UI物体
                        Texture drawSourceTexture =
                            obj.transform.parent.parent.Find("Draw").GetChild(1).GetChild(0).GetChild(0).GetComponent<RawImage>()
                                .texture;
                        // Builds a CPU-side RGBA32 copy of the drawing board's texture. Blit draws
                        // it into a temporary render texture, and ReadPixels then copies from
                        // whichever render texture is active into drawTexture.
                        Texture2D drawTexture = new Texture2D(drawSourceTexture.width, drawSourceTexture.height,
                            TextureFormat.RGBA32, false);
                        // The current active render texture is saved and restored afterwards.
                        // Without this, rendering that follows would target the temporary texture,
                        // which is released right after.
                        RenderTexture previous = RenderTexture.active;
                        RenderTexture temporary =
                            RenderTexture.GetTemporary(drawSourceTexture.width, drawSourceTexture.height, 32);
                        Graphics.Blit(drawSourceTexture, temporary);
                        RenderTexture.active = temporary;
                        drawTexture.ReadPixels(new Rect(0, 0, temporary.width, temporary.height), 0, 0);
                        drawTexture.Apply();
                        RenderTexture.active = previous;
                        RenderTexture.ReleaseTemporary(temporary);

                        // Picks the first child of "Paper" whose own first child is inactive,
                        // treating that as an unused sheet. If every sheet is in use, paper stays
                        // null and the branch returns without printing.
                        GameObject paper = null;
                        for (int i = 0; i < obj.transform.parent.Find("Paper").childCount; i++)
                        {
                            if (!obj.transform.parent.Find("Paper").GetChild(i).GetChild(0).gameObject.activeSelf)
                            {
                                paper = obj.transform.parent.Find("Paper").GetChild(i).gameObject;
                                break;
                            }
                        }

                        if (paper == null) return;
                        paper.transform.GetChild(0).gameObject.SetActive(true);
                        paper.GetComponent<UGUIDrag>().enabled = true;
                        // The sprite rectangle is fixed at 686 × 343 pixels from the texture's
                        // origin, so the drawing texture must be at least that large for
                        // Sprite.Create to accept it.
                        paper.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(drawTexture,
                            new Rect(0, 0, 686f, 343f), Vector2.zero);
                        // Raycast target, collider, unconstrained rigidbody and simulation are all
                        // switched on so the printed sheet can be dragged and fall under 2D
                        // physics.
                        paper.transform.GetComponent<Image>().raycastTarget = true;
                        paper.transform.GetComponent<BoxCollider2D>().enabled = true;
                        paper.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        paper.transform.GetComponent<Rigidbody2D>().simulated = true;
                        paper.transform.localScale = Vector3.one;
                        // Reparenting happens before the world position is set, so the sheet lands
                        // 0.3 world units below the printer button whatever the scale of the new
                        // parent.
                        paper.transform.SetParent(cont);
                        paper.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                        paper.transform.gameObject.layer = LayerMask.NameToLayer("DragLayer");

                        paper.transform.gameObject.SetActive(true);
                    });
                });
            });
        }

        if (num == "66")//打开垃圾桶
        {
            // Toggles the "trash" child, rotating the lid "up" to 45° when opening and back to 0°
            // when closing.
            bool activeSelf = obj.transform.parent.Find("trash").gameObject.activeSelf;
            obj.transform.parent.Find("trash").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("Drag2");
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            }
            else
            {
                Util.PlaySoundName("Drag2");
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        if (num == "115") //喷喷
        {
            // Looping spray sound whose GUID is captured so it can be stopped when the spray ends.
            Util.PlayMusic("Butter spray", str => { currentSound1 = str; });
            obj.transform.parent.Find("Pen").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            // The tween rotates the button towards a zero angle over 0.5 s. If the button already
            // sits at zero, nothing visible moves and the tween only acts as a half-second timer
            // for hiding "Pen" and stopping the sound.
            obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;

                obj.transform.parent.Find("Pen").gameObject.SetActive(false);
                // If the GUID callback has not run by the time the timer ends, currentSound1 is
                // still empty and the sound is not stopped here.
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            });
        }

        if (num == "114") //点开房门
        {
            // "1_2" (open door) and "1" (closed door) are set to opposite values.
            bool activeSelf = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("1").gameObject.SetActive(activeSelf);

            if (activeSelf)
            {
                Util.PlaySoundName("sliding door2");
                // Changes the button's place among its siblings, which in UGUI changes drawing and
                // raycast order. It goes to index 2 when the door closes and index 1 when it
                // opens.
                obj.transform.SetSiblingIndex(2);
            }
            else
            {
                Util.PlaySoundName("sliding door");
                obj.transform.SetSiblingIndex(1);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        if (num == "153")
        {
            // For 0.5 s, this disables its own button and the "btn" of each of 154, 154_1 and
            // 154_2, so no door control can be pressed while the doors slide. The zero-angle
            // rotations on the grandparent act only as timers if it already sits at zero.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
            });
            // "open" records whether the doors are open. The mask halves move by relative ±150, so
            // this flag is what keeps open and close moves alternating and the halves returning to
            // their start.
            bool activeSelf = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("elevator door close");
                // Closing: the left half moves +150 and the right half -150, towards each other.
                // "GameObject" is hidden only after the 0.5 s slide, so it stays visible until the
                // doors meet.
                obj.transform.parent.Find("mask").Find("left")
                    .DOLocalMoveX(150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right")
                    .DOLocalMoveX(-150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);


                obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
                {
                    obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
                });
            }
            else
            {
                Util.PlaySoundName("elevator door close");
                // Opening: the halves move apart by 150 each, and "GameObject" is shown at once so
                // it can be seen as the doors part.
                obj.transform.parent.Find("mask").Find("left")
                    .DOLocalMoveX(-150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right")
                    .DOLocalMoveX(150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }

        //灯光
        if (num == "153_10")
        {
            // The light lives under the grandparent as "light1", but the state is stored under the
            // parent's name.
            bool activeSelf = obj.transform.parent.parent.Find("light1").gameObject.activeSelf;
            obj.transform.parent.parent.Find("light1").gameObject.SetActive(!activeSelf);

            if (!activeSelf)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }


        //门禁
        if (num == "154")
        {
            // Locks the 153, 154, 154_1 and 154_2 buttons for 0.5 s with the same zero-angle timer
            // approach as code "153". The "154" entry includes this branch's own button when obj
            // sits in that group.
            obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("153").Find("btn").GetComponent<Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154").Find("btn").GetComponent<Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_1").Find("btn").GetComponent<Button>().enabled = true;
            });

            obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.transform.parent.parent.Find("154_2").Find("btn").GetComponent<Button>().enabled = true;
            });

            // The access switch's "1_1" decides the door: switching off closes door 153, switching
            // on opens it.
            bool activeSelf = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!activeSelf);


            if (activeSelf)
            {
                Util.PlaySoundName("button switch");

                // The door is moved only when its "open" flag disagrees with the wanted state.
                // Without this check a second relative ±150 move would push the mask halves past
                // their resting places.
                if (obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left")
                        .DOLocalMoveX(150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right")
                        .DOLocalMoveX(-150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);

                    // Here the half-second timer runs on this switch's own button; once it ends,
                    // door 153's "GameObject" is hidden.
                    obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
                    {
                        obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(false);
                    });
                }
            }
            else
            {
                Util.PlaySoundName("button switch");

                // The opening mirrors code "153": the flag is set, the halves slide apart, and
                // door 153's "GameObject" is shown straight away.
                if (!obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left")
                        .DOLocalMoveX(-150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right")
                        .DOLocalMoveX(150f, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    
                    obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(true);
                }
            }

            // Persists the switch's own state under its parent's name; door 153's state is not
            // written here.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
    }

    /// <summary>
    /// Coroutine that copies the on-screen pixels covered by UIRect into a new RGB24 texture and
    /// puts it on rawImage. It has to be started with StartCoroutine.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // Waits until the frame has finished rendering, because ReadPixels reads from the active
        // render target, which at this point is the screen.
        yield return new WaitForEndOfFrame();
        // Sizes come from the rect in its own units, truncated to int, so they match screen pixels
        // only when the canvas scale is 1.
        int Width = (int) UIRect.rect.width;
        int Height = (int) UIRect.rect.height;
        Vector2 point = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D texture = new Texture2D(Width, Height, TextureFormat.RGB24, false);
        // Turns the pivot's screen point into the rect's bottom-left corner. For example, width
        // 200, pivot x 0.5 and a screen point at x 500 give x = 500 - 100 = 400.
        float x = point.x - Width * UIRect.pivot.x;
        float y = point.y - Height * UIRect.pivot.y;
        texture.ReadPixels(new Rect(x, y, Width, Height), 0, 0);
        texture.Apply();
        rawImage.texture = texture;
    }
}

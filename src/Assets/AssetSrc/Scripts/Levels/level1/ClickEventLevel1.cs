/*
 * Handles taps on the interactive props of level one. OnCSCall receives a string code and the
 * tapped button, then runs the matching branch, which mostly works on named children of the
 * button's parent. A branch may flip those children on or off, play a sound through Util, animate
 * with DOTween, and for two-state props write the new state to SQLite under uiController.AppId and
 * the parent's name. Many branches disable the button until a chained tween ends, so a second tap
 * during the animation is ignored. Awake caches the scroll content that printed papers are moved
 * into, and the currentSound fields hold GUIDs of looping audio so a later tap can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Subclass of ClickEvent whose only entry point for taps is the OnCSCall override. CaptureByUI is
/// a separate coroutine and is not called from this class.
/// </summary>
public class ClickEventLevel1 : ClickEvent
{
    /// <summary>
    /// Content transform of the game scroll view, looked up by path in Awake. Branch "63" reparents
    /// each printed paper here. If the path matches nothing, GameObject.Find returns null and Awake
    /// throws on .transform.
    /// </summary>
    private Transform cont;
    /// <summary>
    /// GUID of the looping guitar track started by branch "56". The PlayMusic callback sets it, and
    /// it is set back to null after StopMusicByGUID so a repeated "off" tap does not stop it twice.
    /// </summary>
    private string currentSound;
    /// <summary>
    /// GUID of the looping spray sound started by branch "115". It is cleared when that branch's
    /// 0.5 s timer ends.
    /// </summary>
    private string currentSound1;
    private string currentSound2;


    /// <summary>
    /// Unity calls Awake before the object takes input, so cont is ready before any tap reaches
    /// branch "63".
    /// </summary>
    private void Awake()
    {   
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    
    }

    void pricessworld()
    {
        int uid = 111;
        if (uid == 1 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2 ||uid == 2)
        {
            
        }
    }
  
 
    /// <summary>
    /// Each code is tested by its own if rather than else-if, so a tap runs only the branch whose
    /// string equals num, and an unknown code does nothing. obj is the tapped button, and the prop
    /// it controls is obj.transform.parent. In the toggle branches, the activeSelf of child "1_1"
    /// is the current state, and the value saved is the state after the tap.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "5")//抽屉
        {
            Util.PlaySoundName("wind chimes1");
            // Disabled for the whole 0.8 s wobble, so a second tap cannot start a rotation while
            // the first one is running.
            obj.GetComponent<Button>().enabled = false;
            // The wobble tilts to -10 degrees in 0.2 s, swings to +10 in 0.4 s, and returns to 0
            // in 0.2 s. Each step starts only in the previous step's OnComplete.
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


        if (num == "4")//壁灯按钮
        {
            // openBtn is the state before the tap. "1_1" is then set to its opposite.
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            if (openBtn==true)
            {
                Util.PlaySoundName("button switch");
            }else
            {
                Util.PlaySoundName("button switch");
            }
            // The key is the parent's name, so each prop keeps its own entry per AppId. The value
            // is the new visibility, not the old one.
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }

        if (num == "13")//开关
        {
            Util.PlaySoundName("switch");
            // Three-state cycle on successive taps: neither child shown, then "1_1", then "1_2",
            // then neither again. If both children are active, no condition matches and the tap
            // changes nothing.
            if (!obj.transform.parent.Find("1_1").gameObject.activeSelf && !obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
            }else if (obj.transform.parent.Find("1_1").gameObject.activeSelf&&!obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                obj.transform.parent.Find("1_2").gameObject.SetActive(true);
            }else if (!obj.transform.parent.Find("1_1").gameObject.activeSelf &&obj.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_2").gameObject.SetActive(false);
            }
           

          
        }

        
        if (num == "16")//书
        {
            // Children "1" and "1_1" are kept opposite: after the tap, "1" is active exactly when
            // "1_1" is not.
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            obj.transform.parent.Find("1").gameObject.SetActive(openBtn);
            if (openBtn==true)
            {
                Util.PlaySoundName("Book_Close1");
            }else
            {
                Util.PlaySoundName("Book_Close1");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }

        if (num == "23")//开灯关灯
        {
            // The sound depends on the direction: "light switch" when "1_1" turns on, the other
            // clip when it turns off.
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            if (openBtn==true)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
          
        }
        if (num == "24")//喷雾
        {
            Util.PlaySoundName("spray");

            // Only ever shows "1_1". Nothing in this class hides it again, and this branch saves
            // no state.
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
        }
        
        if (num == "26")//书2
        {
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            obj.transform.parent.Find("1").gameObject.SetActive(openBtn);
            if (openBtn==true)
            {
                Util.PlaySoundName("Book_Close1");
            }else
            {
                Util.PlaySoundName("Book_Close1");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }
        

        if (num == "27")
        {
            // The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1
            // and picks between the two chime clips.
            if (Random.Range(0,2)==0)
            {
                Util.PlaySoundName("wind chimes1");
            }
            else
            {
                Util.PlaySoundName("wind chimes2");
            }
            
            obj.GetComponent<Button>().enabled = false;
            // Relative moves of +10, -10, +5 and -5 on X add up to zero, so child "1_2" shakes for
            // 0.65 s and ends where it started. The button is re-enabled in the last callback.
            obj.transform.parent.Find("1_2").DOLocalMoveX(10, 0.2f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.Find("1_2").DOLocalMoveX(-10, 0.15f).SetRelative().OnComplete(() =>
                {
                    obj.transform.parent.Find("1_2").DOLocalMoveX(5, 0.15f).SetRelative().OnComplete(() =>
                    {
                        obj.transform.parent.Find("1_2").DOLocalMoveX(-5, 0.15f).SetRelative().OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    });
                });
            });
        }

        if (num == "28")
        {
            obj.GetComponent<Button>().enabled = false;
            // Same shake pattern as branch "27", with no sound, applied to the parent: +30, -30,
            // +15, -15 over 0.65 s, net zero.
            obj.transform.parent.DOLocalMoveX(30, 0.2f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.DOLocalMoveX(-30, 0.15f).SetRelative().OnComplete(() =>
                {
                    obj.transform.parent.DOLocalMoveX(15, 0.15f).SetRelative().OnComplete(() =>
                    {
                        obj.transform.parent.DOLocalMoveX(-15, 0.15f).SetRelative().OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                        });
                    });
                });
            });
        }
        

        if (num == "29")
        {
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            // When turning off, rotation is reset to zero and DOKill stops the running rotation
            // tween on the parent, so the endless swing does not continue.
            if (openBtn)
            {
                obj.transform.parent.eulerAngles = Vector3.zero;
                obj.transform.parent.DOKill();
            }
            else
            {
                // When turning on, the parent rotates to -20 degrees over 1 s at linear speed.
                // Loops of -1 with Yoyo repeat forever, swinging between the starting angle and
                // -20 until the off tap.
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -20), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnComplete((() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 20), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnComplete(() => { });
                }));
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }

        if (num == "30")
        {
            // Read before the coroutine runs, so the camera sound plays only when "1_1" was hidden
            // at tap time.
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;

            // Local coroutine that shows "1_1" for 2 s. Each tap starts its own copy. Example: a
            // second tap at 1 s plays no sound, and the first copy still hides "1_1" at 2 s while
            // the second hides it again at 3 s.
            IEnumerator AUto()
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                yield return new WaitForSeconds(2);
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            }
            StartCoroutine(AUto());
            if (!openBtn)
            {
                Util.PlaySoundName("camera");
            }
        }

        if (num == "41")//蜡烛
        {
            // Candle: "1" and "1_1" are kept opposite, as in the book branches. The blowing sound
            // plays when "1_1" goes off, the lighting sound when it comes on.
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            obj.transform.parent.Find("1").gameObject.SetActive(openBtn); 
            if (openBtn==true)
            {
                Util.PlaySoundName("Blowing candles");
            }else
            {
                Util.PlaySoundName("lighting candle");
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }

        if (num == "49")
        {
            Util.PlaySoundName("Game Unlock 03");
            obj.GetComponent<Button>().enabled = false;
            // Child "1_1" wobbles with the same -10, +10, 0 pattern over 0.8 s. Only after that
            // does the "Mu" selection move on.
            obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
            {
                obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                {
                    obj.transform.parent.Find("1_1").DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;
                        // Advances the first active of the first three children of "Mu": 0 to 1, 1
                        // to 2, 2 to 0. If none of them is active, nothing changes.
                        if (obj.transform.parent.Find("Mu").GetChild(0).gameObject.activeSelf)
                        {
                            obj.transform.parent.Find("Mu").GetChild(0).gameObject.SetActive(false);
                            obj.transform.parent.Find("Mu").GetChild(1).gameObject.SetActive(true);
                        }else if (obj.transform.parent.Find("Mu").GetChild(1).gameObject.activeSelf)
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

        if (num == "50")//暗格抽屉
        {
            Util.PlaySoundName("crave");
            // Same 0.8 s parent wobble as branch "5", with a different sound. The button stays
            // disabled until the final step.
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
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            if (openBtn)
            {
                // A null or empty GUID means no guitar loop is known to be playing, so
                // StopMusicByGUID is skipped.
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                // PlayMusic hands back the GUID through the callback. currentSound stays empty
                // until that callback runs.
                Util.PlayMusic("guitar", str =>
                {
                    currentSound = str;
                },1,true);
            }
            
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }
        
        if (num == "63")
        {
            Util.PlaySoundName("Printer 1");
            obj.GetComponent<Button>().enabled = false;
            // The first child of "2" and of "2_1" is shown during the 0.8 s wobble and hidden
            // again in the final callback.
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
                        // The drawing is reached from the grandparent: "Draw", then child 1, 0, 0,
                        // whose RawImage texture is the source of the print.
                        Texture mainTexture = obj.transform.parent.parent.Find("Draw").GetChild(1).GetChild(0).GetChild(0).GetComponent<RawImage>().texture;
                        Texture2D tex = new Texture2D(mainTexture.width, mainTexture.height, TextureFormat.RGBA32,false);
                        RenderTexture currentRT = RenderTexture.active;
                        // ReadPixels reads from the active render target, so the source texture is
                        // first blitted into a temporary RenderTexture of the same size and made
                        // active.
                        RenderTexture temporary = RenderTexture.GetTemporary(mainTexture.width, mainTexture.height, 32);
                        Graphics.Blit(mainTexture, temporary);
                        RenderTexture.active = temporary;
                        tex.ReadPixels(new Rect(0, 0, (float)temporary.width, (float)temporary.height), 0, 0);
                        tex.Apply();
                        // The previous active target is restored and the temporary texture is
                        // released, so later rendering does not keep drawing into it.
                        RenderTexture.active = currentRT;
                        RenderTexture.ReleaseTemporary(temporary);

                        GameObject go = null;
                        // Picks the first child of "Paper" whose own first child is inactive, so
                        // papers are used in sibling order.
                        for (int i = 0; i < obj.transform.parent.Find("Paper").childCount; i++)
                        {
                            if (obj.transform.parent.Find("Paper").GetChild(i).GetChild(0).gameObject.activeSelf==false)
                            {
                                go = obj.transform.parent.Find("Paper").GetChild(i).gameObject;
                                break;
                            }
                        }

                        // When every paper is already in use, nothing is printed and tex is left
                        // unused.
                        if (go == null) return;
                        go.transform.GetChild(0).gameObject.SetActive(true);
                        go.GetComponent<UGUIDrag>().enabled = true;
                        // The sprite rect is fixed at 686 by 343 from the bottom-left corner, so
                        // the drawing texture must be at least that large. Vector2.zero puts the
                        // sprite pivot at its bottom-left corner.
                        go.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(tex,new Rect(0,0,686,343),Vector2.zero);

                        // Turns on raycast, collider and unconstrained 2D physics, so the paper
                        // can be dragged by UGUIDrag and can fall and collide.
                        go.transform.GetComponent<Image>().raycastTarget = true;
                        go.transform.GetComponent<BoxCollider2D>().enabled = true;
                        go.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        go.transform.GetComponent<Rigidbody2D>().simulated = true;

                        go.transform.localScale=Vector3.one;
                        // Once moved under cont, the paper scrolls with the content. The position
                        // set on the next line is in world space, 0.3 units below the printer
                        // button.
                        go.transform.SetParent(cont);
                        go. transform.position = obj.transform.position+new Vector3(0, -0.3f, 0);
                        go.transform.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                        go.transform.gameObject.SetActive(true);
                    });
                });
            });
            
        }

        if (num == "66")//推车
        {
            // "trash" visibility is the state here, not "1_1". The lid "up" rotates to 45 degrees
            // when trash becomes visible and back to 0 when it is hidden, over 0.3 s.
            bool openBtn = obj.transform.parent.Find("trash").gameObject.activeSelf;
            obj.transform.parent.Find("trash").gameObject.SetActive(!openBtn);
            if (openBtn)
            {
                Util.PlaySoundName("Drag2");
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0,0,0),0.3f);
            }
            else
            {
                Util.PlaySoundName("Drag2");
                obj.transform.parent.Find("up").DOLocalRotate(new Vector3(0,0,45),0.3f);
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }

        if (num == "115")//润滑液
        {
            // Starts a looping spray sound and shows "Pen" at the same time.
            Util.PlayMusic("Butter spray",str =>
            {
                currentSound1 = str;
            },1,true);
            obj.transform.parent.Find("Pen").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            // Rotating obj to zero acts as a 0.5 s timer. When the rotation is already zero
            // nothing moves, and OnComplete still fires after 0.5 s to hide "Pen" and stop the
            // sound.
            obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("Pen").gameObject.SetActive(false);
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            });
             
        }
        
        if (num == "114")//滑门关闭
        {
            // "1_2" and "1" are kept opposite. The button's sibling index changes its draw order:
            // in UGUI later siblings draw on top, so index 2 when closing and 1 when opening puts
            // it in front of or behind its neighbours.
            bool openBtn = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!openBtn);
            obj.transform.parent.Find("1").gameObject.SetActive(openBtn);
            if (openBtn)
            {
                Util.PlaySoundName("sliding door2");
                obj.transform.SetSiblingIndex(2);
            }
            else
            {
                Util.PlaySoundName("sliding door");
                obj.transform.SetSiblingIndex(1);
            }
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }
        

        if (num == "153")
        {
            // For 0.5 s this button and those under siblings "154", "154_1" and "154_2" are
            // disabled. Zero-rotation tweens on the grandparent serve as timers. The door moves
            // are relative, so a tween started mid-move would begin from the current position and
            // leave the panels off their 150-unit offsets.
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
            // lockConf is true when "open" is active, so this tap closes the doors: the left panel
            // moves +150 and the right -150 in 0.5 s.
            bool lockConf = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!lockConf);
            if (lockConf)
            {
                Util.PlaySoundName("elevator door close");
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
                {
                    // The inner "GameObject" is hidden only after the 0.5 s close ends, while
                    // opening shows it at once, so the content stays visible while the panels
                    // slide.
                    obj.transform.parent.Find("GameObject").gameObject.SetActive(false);
                });
            }
            else
            {
                Util.PlaySoundName("elevator door close");
                obj.transform.parent.Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                obj.transform.parent.Find("GameObject").gameObject.SetActive(true);
            }
            
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!lockConf);
        }
        
        if (num == "154")
        {
            // Locks the "153" button and all three "154" buttons for 0.5 s, matching the length of
            // the door tween, for the same reason as in branch "153".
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
            bool openBtn = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!openBtn);
            if (openBtn==true)
            {
                Util.PlaySoundName("button switch");
                // Drives the doors of sibling "153" with the same offsets and timing as branch
                // "153". It acts only when the doors are not already in the target state, so the
                // relative moves are never applied twice in one direction.
                if (obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(false);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo); 
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
                    {
                        obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(false);
                    });
                }
                    
            }else
            {
                Util.PlaySoundName("button switch");
                if (!obj.transform.parent.parent.Find("153").Find("open").gameObject.activeSelf)
                {
                    obj.transform.parent.parent.Find("153").Find("open").gameObject.SetActive(true);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("left").DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("mask").Find("right").DOLocalMoveX(150, 0.5f).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                    obj.transform.parent.parent.Find("153").Find("GameObject").gameObject.SetActive(true);
                }
            }
            // Only this button's own "1_1" state is written here, keyed by its parent's name.
            SQLite.Instance.SetValue(uiController.AppId,obj.transform.parent.name,!openBtn);
        }
        
    }

    /// <summary>
    /// Coroutine that copies the screen area covered by UIRect into a new RGB24 texture and shows
    /// it on rawImage. It must be run with StartCoroutine, because it reads the screen only after
    /// the frame is rendered.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // 等待渲染线程结束
        yield return new WaitForEndOfFrame();
        // 获取插件相对于屏幕的信息(用于计算它在屏幕上的实际尺寸)
        float UIHeight = UIRect.rect.height;
        // The rect size in local units is truncated to an integer pixel size. For example, 300.7
        // by 200 gives a 300 by 200 texture.
        float UIWidth = UIRect.rect.width;
        int PosX = (int) UIWidth;
        int PosY = (int) UIHeight;
        // 声明一个 Vector2 变量,用于存储 UI 插件的中心坐标
        Vector2 UICenter;
        // 获得的具体数据应该是以屏幕坐标的形式
        UICenter = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        // A new Texture2D is made on every call and assigned to rawImage, replacing the texture it
        // showed before.
        Texture2D screenShot = new Texture2D(PosX, PosY, TextureFormat.RGB24, false);
        // OriginX&OriginY:截取区域在Screen纵坐标上的起始坐标值x,y
        float OriginX = UICenter.x - PosX * UIRect.pivot.x;
        // Moves from the screen point of the pivot to the bottom-left corner. Example: pivot (0.5,
        // 0.5), screen point (400, 300) and size 300 by 200 give an origin of (250, 200).
        float OriginY = UICenter.y - PosY * UIRect.pivot.y;
        screenShot.ReadPixels(new Rect(OriginX, OriginY, PosX, PosY), 0, 0); //这里的rect是Screen屏幕坐标
        screenShot.Apply();
        // ReadPixels only writes CPU-side data, and Apply uploads it so the RawImage shows the
        // captured pixels.
        rawImage.texture = screenShot;

    }
}

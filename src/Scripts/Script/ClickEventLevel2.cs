/*
 * Handles clicks on this level's interactive scene objects and restores their saved look when the
 * level loads. OnCSCall picks a handler by the string id: it animates doors, lights, appliances
 * and props with DOTween, plays a sound, and stores a per-object flag through SQLite under the
 * current AppId and a key built from the object's name plus "_click". OnLoadStatus takes the same
 * ids and sets the end state of each interaction directly, mostly without animation. The
 * currentSound1 field carries a music handle from one click on item "39" to the next. CaptureByUI
 * is a separate coroutine that copies a screen region into a RawImage.
 */
using System.Collections;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
public class ClickEventLevel2 : ClickEvent
{
    Transform cont;
    string currentSound;
    /// <summary>
    /// Holds the name returned by Util.PlayMusic for the "39" music. The next click on that item
    /// uses it to stop the track, then sets it back to null.
    /// </summary>
    string currentSound1;
    string currentSound2;
    private void Awake()
    {
        // Looks up the scroll content by its full hierarchy path. GameObject.Find returns null
        // when the path is missing, and reading .transform then throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    private void pricessworld()
    {
        int number = 111;
        
        switch(number)
        {
            case 1:
            case 2:
                break;
        }
    }
    /// <summary>
    /// Each id is tested in its own if rather than an else-if chain, so only the blocks whose id
    /// equals num run. "31" also requires the object's name to be "31_1". Many blocks turn off the
    /// Button and turn it back on in the last tween's OnComplete, so a second click cannot start
    /// overlapping tweens.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {

        if (num == "1")
        {
            
            obj.transform.GetComponent<Button>().enabled = false;


            Transform daimen1 = obj.transform.Find("Image");
            // The door rests at x 49 or x 160, and the threshold of 100 lies between them. At 49
            // it slides to 160 and shrinks to 0.85, otherwise it goes back to 49 at full scale.
            var leftDoor = daimen1.localPosition.x < 100;
            if (leftDoor)
            {

                Util.PlaySoundName("sliding door2");
                daimen1.DOLocalMoveX(160, 0.5f);
                daimen1.DOScale(0.85f, 0.5f).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;


                });
            }
            else
            {

                Util.PlaySoundName("sliding door");
                daimen1.DOLocalMoveX(49, 0.5f);
                daimen1.DOScale(1f, 0.5f).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;

                });
            }

            // leftDoor is read before the tween starts, so the stored flag describes where the
            // door is heading: true means it is moving to 160. OnLoadStatus "1" rebuilds exactly
            // that pose.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", leftDoor);

        }

        if (num == "7")
        {
            
            obj.transform.GetComponent<Button>().enabled = false;
            var water = obj.transform.Find("water").GetComponent<Image>();
            var ani = obj.transform.Find("hot").GetComponent<ParticleSystem>();
            Util.PlaySoundName("watering plant");
            ani.Play();
            // The water fades in over 0.5 s, stays for 1 s, then fades out over 0.5 s. The button
            // is disabled for about 2 s in total.
            water.DOFade(1, 0.5f).OnComplete(() =>
            {
                water.DOFade(0, 0.5f).SetDelay(1).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            });

            Transform cup1 = obj.transform.Find("CupRoom");
            // A cup placed in CupRoom is its first child. Its water fades in over 2 s, and any
            // coffee layer is cleared at once by a zero-length fade.
            if (cup1.childCount != 0)
            {
                var water1 = cup1.GetChild(0).Find("water").GetComponent<Image>();
                water1.DOFade(1, 2f);
                if (cup1.GetChild(0).Find("coffee") != null)
                {
                    cup1.GetChild(0).Find("coffee").GetComponent<Image>().DOFade(0, 0f);
                }


            }

        }

        if (num == "9")
        {
            
            Util.PlaySoundName("Drag2");

            Transform yuanjiao = obj.transform.Find("Image");
            // The active state of "open" is the current state. Trash is shown only while open, and
            // the saved flag is true when the object ends up open.
            var right = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("open").gameObject.SetActive(!right);
            obj.transform.Find("trash").gameObject.SetActive(!right);
            obj.transform.Find("close").gameObject.SetActive(right);

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);
        }

        if (num == "10")
        {

            Transform left = obj.transform.Find("mask/left");
            Transform right = obj.transform.Find("mask/right");
            // Open means the left panel sits at -160, closed means it sits at 0. The -159 and -1
            // limits allow for float drift. A position between them, in the middle of a move,
            // matches neither branch and the click does nothing.
            if (left.localPosition.x <= -159)
            {
                obj.transform.GetComponent<Button>().enabled = false;
                Util.PlaySoundName("elevator door close");
                left.DOLocalMoveX(0, 0.5f);
                right.DOLocalMoveX(0, 0.5f).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                    // After the doors close, every floor button under child "11" has its "light"
                    // turned off.
                    for (int i = 0; i < obj.transform.Find("11").childCount; i++)
                    {
                        var light = obj.transform.Find("11").GetChild(i).Find("light");
                        light.gameObject.SetActive(false);
                    }


                });
                // Saved as false for closed and true for open, matching the door layout set by
                // OnLoadStatus "10".
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", false);
            }
            else if (left.localPosition.x >= -1)
            {

                obj.transform.GetComponent<Button>().enabled = false;
                Util.PlaySoundName("elevator door close");
                left.DOLocalMoveX(-160, 0.5f);
                right.DOLocalMoveX(160, 0.5f).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;


                });
                SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", true);
            }

        }
        if (num == "11")
        {

            // The "11" buttons sit two levels below the elevator, which owns the mask. They write
            // the fixed key "10_click" instead of a key built from their own name, so they share
            // the elevator's saved state.
            Transform left = obj.transform.parent.parent.Find("mask/left");
            Transform right = obj.transform.parent.parent.Find("mask/right");
            if (left.localPosition.x <= -159)
            {
                obj.transform.Find("light").gameObject.SetActive(true);
                Util.PlaySoundName("elevator door close");
                left.DOLocalMoveX(0, 0.5f);
                right.DOLocalMoveX(0, 0.5f).OnComplete(() =>
                {

                    // When closing, the pressed button's light stays on until both doors meet.
                    // When opening, the light is switched on and nothing here turns it off again.
                    obj.transform.Find("light").gameObject.SetActive(false);
                });
                SQLite.Instance.SetValue(uiController.AppId, "10_click", false);
            }
            else if (left.localPosition.x >= -1)
            {
                obj.transform.Find("light").gameObject.SetActive(true);
                Util.PlaySoundName("elevator door close");
                left.DOLocalMoveX(-160, 0.5f);
                right.DOLocalMoveX(160, 0.5f);
                SQLite.Instance.SetValue(uiController.AppId, "10_click", true);
            }

        }


        if (num == "15")
        {
            
            Util.PlaySoundName("clock alarm");
            obj.GetComponent<Button>().enabled = false;
            // The parent tilts to -15° in 0.1 s, then swings between 15° and -15° over four 0.2 s
            // yoyo loops. With an even loop count it ends back at -15°, and it then returns to 0°
            // in 0.1 s, about 1 s in all. The button is locked for that time.
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.2f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;

                    });
                });
            });
        }

        if (num == "16")
        {
            
            obj.transform.GetComponent<Button>().enabled = false;
            var paper = obj.transform.Find("mask/paper");
            var print1 = obj.transform.Find("print1");
            var print2 = obj.transform.Find("print2");
            // Over 2 s the print grows from its rest scale of 0.6 to 1 and drops to y -82, while
            // the paper slides down to -130.
            print2.DOScale(1, 2).SetEase(Ease.Linear);
            print2.DOLocalMoveY(-82, 2).SetEase(Ease.Linear);
            paper.DOLocalMoveY(-130, 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                obj.transform.GetComponent<Button>().enabled = true;
                // When it finishes, print1 stays visible and print2 and the paper snap back, so
                // the next click replays from the same start.
                print1.gameObject.SetActive(true);
                print2.localPosition = Vector3.zero;
                print2.localScale = Vector3.one * 0.6f;
                paper.localPosition = Vector3.zero;
            });
            // The flag is saved as soon as printing starts, even though print1 only appears when
            // the tween completes.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", true);
        }

        if (num == "18")
        {

            obj.transform.GetComponent<Button>().enabled = false;
            var coffee = obj.transform.Find("coffee").GetComponent<Image>();
            var ani = obj.transform.Find("hot").GetComponent<ParticleSystem>();
            Util.PlaySoundName("coffee machine");
            ani.Play();
            coffee.DOFade(1, 0.5f).OnComplete(() =>
            {
                coffee.DOFade(0, 0.5f).SetDelay(1).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            });

            // This mirrors the water handler "7". A cup in CoffeeRoom fades its coffee in, and its
            // water layer is hidden by setting alpha to 0 directly.
            Transform TeacupRoom = obj.transform.Find("CoffeeRoom");
            if (TeacupRoom.childCount != 0)
            {
                var coffee1 = TeacupRoom.GetChild(0).Find("coffee").GetComponent<Image>();
                coffee1.DOFade(1, 2f);
                if (TeacupRoom.GetChild(0).Find("water") != null)
                {
                    TeacupRoom.GetChild(0).Find("water").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }

            }

        }

        if (num == "20" || num == "28" || num == "62")
        {
            // light holds the state before the click. The off sound plays when the light was on,
            // and the saved flag is true when it is now on.
            var light = obj.transform.Find("light").gameObject.activeSelf;
            obj.transform.Find("light").gameObject.SetActive(!light);
            if (light)
            { Util.PlaySoundName("13 - light_off（关灯）"); }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !light);
        }

        if (num == "22")
        {
            Util.PlaySoundName("switch");
            var a = 0;
            // The first three children are the three states of a switch. The first active one is
            // taken, and a stays 0 if none of them is active.
            for (int i = 0; i < 3; i++)
            {
                if (obj.transform.GetChild(i).gameObject.activeSelf)
                {
                    a = i;
                    break;
                }
            }

            obj.transform.GetChild(a).gameObject.SetActive(false);

            a++;
            // The index moves on by one and wraps with modulo 3. For example, 2 becomes 3, and 3 %
            // 3 gives 0.
            a %= 3;
            obj.transform.GetChild(a).gameObject.SetActive(true);

            // _click is true for any state other than 0, and _clickstatus keeps the exact index
            // that OnLoadStatus reads back.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", a != 0);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_clickstatus", a);

        }
        if (num == "29")
        {
            // Copies the sibling template "29_1" under the same parent at its origin and activates
            // the copy. Every click adds another copy, and nothing about it is saved.
            var daimian = GameObject.Instantiate(obj.transform.parent.Find("29_1"));
            daimian.SetParent(obj.transform.parent);
            daimian.localPosition = Vector3.zero;
            daimian.localScale = Vector3.one;
            daimian.gameObject.SetActive(true);
            Util.PlaySoundName("tissue out2");

        }


        if (num == "30")
        {
            
            Util.PlaySoundName("ring");
            obj.GetComponent<Button>().enabled = false;
            var hand = obj.transform.Find("hand");
            var voice = obj.transform.Find("voice");
            voice.gameObject.SetActive(true);
            // The voice bobs to y 220 and back over 10 loops of 0.3 s, which is 3 s. The hand also
            // takes 3 s: 0.3 s for the first tilt, 2.4 s for four 0.6 s loops and 0.3 s to return.
            // Because of this, the voice is hidden when both end.
            voice.DOLocalMoveY(220, 0.3f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
            hand.DOLocalRotate(new Vector3(0, 0, -15), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                hand.DOLocalRotate(new Vector3(0, 0, 15), 0.6f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    hand.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        voice.gameObject.SetActive(false);

                        obj.GetComponent<Button>().enabled = true;
                    });
                });


            });

        }
        if (num == "31" && obj.transform.name == "31_1")
        {

            var right = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("close").gameObject.SetActive(right);
            obj.transform.Find("open").gameObject.SetActive(!right);

            var music = obj.transform.parent.Find("music");

            // right true means the object was open and is now closing. The level's sub-BGM goes
            // back to "bgm" and the note particles stop. Opening switches the sub-BGM to "piano"
            // and plays the particles.
            if (right)
            {
                Util.PlaySubBGM(uiController.nowLevel, "bgm");
                for (int i = 0; i < music.childCount; i++)
                {
                    music.GetChild(i).GetComponent<ParticleSystem>().Stop();
                }
            }
            else
            {
                Util.PlaySubBGM(uiController.nowLevel, "piano");
                for (int i = 0; i < music.childCount; i++)
                {
                    music.GetChild(i).GetComponent<ParticleSystem>().Play();
                }
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);

        }

        if (num == "39")
        {

            var right = obj.transform.Find("music").gameObject.activeSelf;
            obj.transform.Find("music").gameObject.SetActive(!right); ;

            if (right)
            {
                // The track is only stopped if a handle was recorded. If PlayMusic has not yet
                // called back with its name, the music keeps playing.
                if (!string.IsNullOrEmpty(currentSound1))
                {

                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;

                }
            }
            else
            {
                // The callback stores the name the audio system gives back, which is used later to
                // stop the track. The extra arguments are passed straight to Util.PlayMusic.
                Util.PlayMusic("Ballet", name =>
                {
                    currentSound1 = name;

                }, 1f, true);
            }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);
        }


        if (num == "42" || num == "50" || num == "51" || num == "52" || num == "53")
        {
            var right = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("close").gameObject.SetActive(right);
            obj.transform.Find("open").gameObject.SetActive(!right);

            // The particle under "close" is turned on only when the box is being closed.
            obj.transform.Find("close/openBoxParticle").gameObject.SetActive(right);

            if (right)
            {
                Util.PlaySoundName("close suitcase");
            }
            else
            { Util.PlaySoundName("open suitcase"); }

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);
        }

        if (num == "55")
        {


            var right = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("close").gameObject.SetActive(right);
            obj.transform.Find("open").gameObject.SetActive(!right);
            Util.PlaySoundName("tap_door02");
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);
        }

        if (num == "58")
        {

            // Same swing as "15" with a different sound: about 1 s in total, with the button
            // locked until the parent is back at 0°.
            Util.PlaySoundName("Ring07");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.2f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    obj.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        obj.GetComponent<Button>().enabled = true;

                    });
                });
            });

        }
        if (num == "60")
        {

            var right = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("close").gameObject.SetActive(right);
            obj.transform.Find("open").gameObject.SetActive(!right); ;

            Util.PlaySoundName("Book_Close1");

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);
        }

        if (num == "63")
        {

            // Child "1" stands for the whole group. If it is visible, every child is hidden,
            // otherwise every child is shown with a sound.
            var right = obj.transform.Find("1").gameObject.activeSelf;
            if (right)
            {
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    obj.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            {
                Util.PlaySoundName("eye wink");
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    obj.transform.GetChild(i).gameObject.SetActive(true);

                }
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", !right);

        }

        if (num == "68")
        {
            obj.transform.GetComponent<Button>().enabled = false;
            var water = obj.transform.Find("water").GetComponent<Image>();
            Util.PlaySoundName("water faucet");
            water.DOFade(1, 0.5f).OnComplete(() =>
            {
                water.DOFade(0, 0.5f).SetDelay(1).OnComplete(() =>
                {
                    obj.transform.GetComponent<Button>().enabled = true;
                });
            });

            // A cup in JuiceRoom gets juice over 2 s, and any wine or champagne layer is cleared
            // to alpha 0 so only one drink shows.
            Transform cup1 = obj.transform.Find("JuiceRoom");
            if (cup1.childCount != 0)
            {
                var water1 = cup1.GetChild(0).Find("juice").GetComponent<Image>();
                water1.DOFade(1, 2f);
                if (cup1.GetChild(0).Find("wine") != null)
                {
                    cup1.GetChild(0).Find("wine").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
                if (cup1.GetChild(0).Find("champagne") != null)
                {
                    cup1.GetChild(0).Find("champagne").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
            }

        }

        
        if (num == "77")
        {

            Util.PlaySoundName("clock");
            obj.transform.GetComponent<Button>().enabled = false;
            // Only locks the button for 0.5 s so the clock sound cannot be retriggered at once.
            // Nothing is animated or saved.
            MainAppUtil.Instance.DelayCallback(() =>
            {
                obj.transform.GetComponent<Button>().enabled = true;
            }, 0.5f);
          
        }

        if (num == "86")
        {
            Util.PlaySoundName("water faucet");
            obj.transform.GetComponent<Button>().enabled = false;
            obj.transform.Find("water2").gameObject.SetActive(true);
            obj.transform.Find("hot").GetComponent<ParticleSystem>().Play();
            // DOKill(false) stops a running fade without jumping it to its end, so the new fade
            // starts from the current alpha.
            obj.transform.Find("water").GetComponent<Image>().DOKill(false);
            // The fade time grows with the missing alpha. At alpha 0.4 it takes (1 - 0.4) × 3 =
            // 1.8 s, and when already full it finishes at once.
            obj.transform.Find("water").GetComponent<Image>().DOFade(1, (1 - obj.transform.Find("water").GetComponent<Image>().color.a) * 3).OnComplete(() =>
            {
                obj.transform.Find("water2").gameObject.SetActive(false);
                obj.transform.GetComponent<Button>().enabled = true;
                // Once full, the water drains over 10 s. A new click kills that drain and refills
                // from the current level.
                obj.transform.Find("water").GetComponent<Image>().DOFade(0, 10);

            });

        }

        if (num == "89")
        {

            var clone = Instantiate(obj.transform.Find("paper"));
            // The copy is first placed at this object's origin, then moved under
            // uiController.cont. SetParent keeps the world position by default, so it starts from
            // the dispenser's spot on screen.
            clone.SetParent(obj.transform);
            clone.localPosition = Vector3.zero;
            clone.localScale = Vector3.one;
            Util.PlaySoundName("Leaf fall");
            clone.SetParent(uiController.cont);
            var right = obj.transform.parent.Find("90/open").gameObject.activeSelf;
            // The drop is relative. It is -173 when the sibling "90" shows its open state and -250
            // when it does not.
            var y = right ? -173 : -250;
            clone.DOLocalMoveY(y, 1).SetEase(Ease.Linear).SetRelative().OnComplete(() =>
            {

                clone.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(1);
                Util.PlaySoundName("swipe5", 1f, 1f);

                // When "90" is open, the landed paper is moved under "90/open" after it lands.
                if (right)
                {
                   
                    clone.SetParent(obj.transform.parent.Find("90/open"));
                }

            });
        }


        if (num == "90")
        {
            var right = obj.transform.Find("open").gameObject.activeSelf;
            // The early return blocks closing while "sitroom" still has children. It ends the
            // whole method, which does not matter here because no later block handles "90".
            if (right && obj.transform.Find("sitroom").childCount != 0)
            {
                return;

            }
            Util.PlaySoundName("toilet lid close");
            obj.transform.Find("close").gameObject.SetActive(right);
            obj.transform.Find("open").gameObject.SetActive(!right);
            obj.transform.Find("sitroom").gameObject.SetActive(!right);


            // right is the state before the click, so the flag is true when the object is now
            // closed. OnLoadStatus "90" restores that closed state.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", right);
        }

        if (num == "91")
        {
            Util.PlaySoundName("Open and close door");
            var right = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("close").gameObject.SetActive(right);
            obj.transform.Find("open").gameObject.SetActive(!right);

            // Closing this object moves "90/sitroom" to x 70, and opening it moves it to x 0. The
            // saved flag is true when closed, matching OnLoadStatus "91".
            obj.transform.parent.Find("90/sitroom").localPosition = new Vector3(right ? 70 : 0, 70, 0);

            SQLite.Instance.SetValue(uiController.AppId, obj.transform.name + "_click", right);
        }

    }

    /// <summary>
    /// Applies the saved end state for each id. Most branches set active flags, positions and
    /// scales directly instead of tweening. "20/28/62" and "22" still play a sound.
    /// </summary>
    public override void OnLoadStatus(string num, GameObject obj)
    {

        if (num == "1")
        {

            var leftDoor = obj.transform.Find("Image");
            leftDoor.SetLocalPosX(160);
            leftDoor.localScale = Vector3.one * 0.85f;
        }

        if (num == "9")
        {

            obj.transform.Find("open").gameObject.SetActive(true);
            obj.transform.Find("trash").gameObject.SetActive(true);
            obj.transform.Find("close").gameObject.SetActive(false);
        }

        if (num == "10")
        {
            Transform left = obj.transform.Find("mask/left");
            Transform right = obj.transform.Find("mask/right");
            left.SetLocalPosX(-160);
            right.SetLocalPosX(160);
        }

        if (num == "16")
        {
            obj.transform.GetComponent<Button>().enabled = false;
            var paper = obj.transform.Find("mask/paper");
            var print1 = obj.transform.Find("print1");
            var print2 = obj.transform.Find("print2");
            // Zero-length tweens jump straight to the printed pose and run the same OnComplete
            // reset as a click. This leaves print1 shown and turns the button back on.
            print2.DOScale(1, 0).SetEase(Ease.Linear);
            print2.DOLocalMoveY(-82, 0).SetEase(Ease.Linear);
            paper.DOLocalMoveY(-130, 0).SetEase(Ease.Linear).OnComplete(() =>
            {
                obj.transform.GetComponent<Button>().enabled = true;
                print1.gameObject.SetActive(true);
                print2.localPosition = Vector3.zero;
                print2.localScale = Vector3.one * 0.6f;
                paper.localPosition = Vector3.zero;
            });

        }

        if (num == "20" || num == "28" || num == "62")
        {
            // This toggles the light from whatever state it has in the scene when loading, rather
            // than setting it on.
            var light = obj.transform.Find("light").gameObject.activeSelf;
            obj.transform.Find("light").gameObject.SetActive(!light);
            if (light)
            { Util.PlaySoundName("13 - light_off（关灯）"); }
            else
            {
                Util.PlaySoundName("light switch");
            }
        }

        if (num == "22")
        {
            Util.PlaySoundName("switch");
            // Reads the index stored by the "22" click handler, defaulting to 0, and activates
            // that child. The other two are left as the scene has them.
            var clickStatus = SQLite.Instance.GetValue(uiController.AppId, obj.transform.name + "_clickstatus", 0);
            obj.transform.GetChild(clickStatus).gameObject.SetActive(true);


        }
        if (num == "31" && obj.transform.name == "31_1")
        {

            obj.transform.Find("close").gameObject.SetActive(false);
            obj.transform.Find("open").gameObject.SetActive(true);

        }

        if (num == "39")
        {

            // Only the indicator is shown. The "Ballet" track is not started here, so
            // currentSound1 stays empty until the next click.
            obj.transform.Find("music").gameObject.SetActive(true);
        }

        if (num == "42" || num == "50" || num == "51" || num == "52" || num == "53" || num == "55" || num == "60")
        {
            obj.transform.Find("close").gameObject.SetActive(false);
            obj.transform.Find("open").gameObject.SetActive(true);


        }

        if (num == "55")
        {
            obj.transform.Find("close").gameObject.SetActive(false);
            obj.transform.Find("open").gameObject.SetActive(true);


        }
        if (num == "63")
        {

            for (int i = 0; i < obj.transform.childCount; i++)
            {
                obj.transform.GetChild(i).gameObject.SetActive(true);

            }

        }
        if (num == "90")
        {
            obj.transform.Find("close").gameObject.SetActive(true);
            obj.transform.Find("open").gameObject.SetActive(false);
            obj.transform.Find("sitroom").gameObject.SetActive(false);


        }

        if (num == "91")
        {

            obj.transform.Find("close").gameObject.SetActive(true);
            obj.transform.Find("open").gameObject.SetActive(false);

            obj.transform.parent.Find("90/sitroom").localPosition = new Vector3(70, 70, 0);
        }



    }


    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // Waiting for the end of the frame lets the UI be rendered before ReadPixels reads from
        // the screen.
        yield return new WaitForEndOfFrame();
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D screenShotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        // The rect's pivot offset is subtracted to get its bottom-left corner in screen pixels.
        // For example, a width of 200 with pivot 0.5 at screen x 500 gives x 400.
        float x = screenPosition.x - width * UIRect.pivot.x;
        float y = screenPosition.y - height * UIRect.pivot.y;
        // Copies the pixels into the new RGB24 texture with no alpha channel. Apply then uploads
        // them so the RawImage can show them. Each call creates a new texture.
        screenShotTexture.ReadPixels(new Rect(x, y, width, height), 0, 0);
        screenShotTexture.Apply();
        rawImage.texture = screenShotTexture;
    }
}

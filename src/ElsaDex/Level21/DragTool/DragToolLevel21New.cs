/*
 * Holds the coroutines that OnDropColliderAction starts when an item lands on a player's Head or
 * body. Each routine parks the item on the target and locks dragging, the target collider and
 * other input for the effect's duration, then unlocks them. EatCo fades or shrinks food and drink,
 * then either returns the item to its authored spot or drops it back into cont. The spray, lip,
 * skin and blush routines sweep the item between its LeftPos and RightPos over 2 s. The last three
 * then apply a colour or sprite to the player's modelSpine, chosen by the item's exact name.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public partial class DragToolLevel21 : DragTool
{
    #region 吃喝

    /// <summary>
    /// The first part runs inside the drop callback: setting nowCollider to cont with isMiddle off
    /// makes OnEndDragAction parent the item to cont without centring it. The player stays locked
    /// (drag off, isLocked set) and its head collider stays disabled until the fade finishes.
    /// </summary>
    IEnumerator EatCo(Collider2D col)
    {
        image.raycastTarget = false;
        nowCollider = cont;
        isMiddle = false;
        col.GetComponent<BoxCollider2D>().enabled = false;
        DragToolPlayer dp = col.transform.parent.GetComponent<DragToolPlayer>();
        dp.drag.enabled = false;
        dp.isLocked = true;

        Vector3 pos = Vector3.zero;
        // Offset = item position - pos position, so the pos child lands exactly on the head. For
        // example, an item at (1,2) with pos at (1.2,1.5) gives offset (-0.2,0.5).
        if (transform.Find("pos"))
        {
            pos = transform.position - transform.Find("pos").position;
        }
        transform.position = col.transform.position + pos;
        rb.simulated = false;
        this.col.enabled = false;
        drag.enabled = false;
        col.transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0, true);
        col.transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();

        // Food fades its water image, or shrinks the whole item, over 2 s. Drink fades each active
        // water child in turn, waiting 1 s per child before hiding it.
        if (canEat)
        {
            Util.PlayMusic("eat_cream", str => currentSound = str, 1f, true);
            if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().DOFade(0f, 2f);
            }
            else
            {
                transform.DOScale(0f, 2f);
            }
        }
        else
        {
            Util.PlayMusic("Drink2", str => currentSound = str, 1f, true);
            if (transform.Find("water"))
            {
                // With three active children this loop takes about 3 s, before the shared 2 s wait
                // below.
                for (int j = 0; j < transform.Find("water").childCount; j++)
                {
                    if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0f, 2f);
                        yield return new WaitForSeconds(1f);
                        transform.Find("water").GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }

        yield return new WaitForSeconds(2f);

        // Unlocks the player and its head collider, and stops the loop whose handle the PlayMusic
        // callback stored in currentSound.
        dp.PlayEatAnim(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        dp.drag.enabled = true;
        dp.isLocked = false;
        col.GetComponent<BoxCollider2D>().enabled = true;

        // Food goes back to its Awake placement through ResetPosition and LoadPosition; after 10 s
        // its scale and water colour are restored.
        if (canEat)
        {
            ResetPosition();
            LoadPosition();
            yield return new WaitForSeconds(10f);
            transform.localScale = Vector3.one;
            if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            // Drink returns to cont as a free body. The rigidbody waits one frame as kinematic
            // (yield return 0) before becoming dynamic with the collider on.
            drag.enabled = true;
            transform.SetParent(cont.transform);
            transform.SetSiblingIndex(-1);
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            rb.simulated = false;
            yield return 0;
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            this.col.enabled = true;
            Util.PlaySoundName("Drag2");
            // After 10 s only the first water child is shown and faded back in.
            if (transform.Find("water"))
            {
                yield return new WaitForSeconds(10f);
                transform.Find("water").GetChild(0).gameObject.SetActive(true);
                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
            }
        }
    }

    #endregion

    #region 喷香水

    /// <summary>
    /// transform.GetComponent&lt;DragToolLevel21&gt;() is this same component. ColLayers and split
    /// entries 0 and 1 are blanked for the effect's duration, and RestoreAfterMakeup writes back
    /// "0,1"; ColLayer needs at least two entries. The remaining steps repeat what PrepareMakeup
    /// does, with no offset.
    /// </summary>
    IEnumerator SprayCo(Collider2D col)
    {
        transform.GetComponent<DragToolLevel21>().ColLayers = "";
        transform.GetComponent<DragToolLevel21>().ColLayer[0] = "";
        transform.GetComponent<DragToolLevel21>().ColLayer[1] = "";
        rb.gravityScale = 0f;
        this.col.enabled = false;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        col.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        col.transform.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.GetComponent<Rigidbody2D>().gravityScale = 0f;
        transform.position = col.transform.position + new Vector3(0f, 0f, 0f);
        uiController.Menu.Find("people").GetComponent<Button>().enabled = false;

        // Read before the item moves: these are child points and would otherwise travel with the
        // tween.
        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;

        // Snaps to LeftPos, shows 1_1 and moves to RightPos in 1 s, swaps to 1_2 and returns in 1
        // s, then hides 1_2 and re-enables the people button. The 2 s wait below matches the two 1
        // s legs.
        transform.DOMove(leftPosition, 0f).OnComplete(() =>
        {
            transform.Find("1_1").gameObject.SetActive(true);
            transform.DOMove(rightPosition, 1f).OnComplete(() =>
            {
                transform.Find("1_1").gameObject.SetActive(false);
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                });
            });
        });

        yield return new WaitForSeconds(2f);

        transform.GetComponent<Rigidbody2D>().gravityScale = 1f;
        Util.PlaySoundName("eye wink");
        col.transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
        // Restores input and physics once the wait ends, independently of the tween's final
        // callback.
        RestoreAfterMakeup(col);
    }

    #endregion

    #region 口红

    /// <summary>
    /// Same sequence as SprayCo, placed 0.3 below the head, with only 1_2 shown on the return leg.
    /// The exact item name then picks the colour for LoadLipstick; a name not listed, such as bare
    /// 18, applies nothing but still restores.
    /// </summary>
    IEnumerator JianMeiCo(Collider2D col)
    {
        PrepareMakeup(col, new Vector3(0f, -0.3f, 0f));

        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;

        transform.DOMove(leftPosition, 0f).OnComplete(() =>
        {
            transform.DOMove(rightPosition, 1f).OnComplete(() =>
            {
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                });
            });
        });

        yield return new WaitForSeconds(2f);

        transform.GetComponent<Rigidbody2D>().gravityScale = 1f;
        Util.PlaySoundName("eye wink");
        col.transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        if (transform.name == "42")
        {
            // Channels are 0-255 values divided by 255; for example, 140/255f is about 0.549.
            LoadLipstick(col, new Color(140/255f, 18/255f, 58/255f));
        }
        if (transform.name == "42_1")
        {
            LoadLipstick(col, new Color(157/255f, 18/255f, 1/255f));
        }
        if (transform.name == "42_2")
        {
            LoadLipstick(col, new Color(158/255f, 0f, 87/255f));
        }
        if (transform.name == "42_3")
        {
            LoadLipstick(col, new Color(218/255f, 66/255f, 104/255f));
        }
        if (transform.name == "42_4")
        {
            LoadLipstick(col, new Color(214/255f, 68/255f, 198/255f));
        }
        if (transform.name == "42_5")
        {
            LoadLipstick(col, new Color(248/255f, 159/255f, 154/255f));
        }
        if (transform.name == "18_1")
        {
            LoadLipstick(col, new Color(248/255f, 158/255f, 170/255f));
        }
        if (transform.name == "18_2")
        {
            LoadLipstick(col, new Color(248/255f, 136/255f, 222/255f));
        }
        if (transform.name == "18_3")
        {
            LoadLipstick(col, new Color(248/255f, 155/255f, 147/255f));
        }
        if (transform.name == "18_4")
        {
            LoadLipstick(col, new Color(252/255f, 223/255f, 136/255f));
        }
        if (transform.name == "18_5")
        {
            LoadLipstick(col, new Color(219/255f, 204/255f, 220/255f));
        }
        if (transform.name == "18_6")
        {
            LoadLipstick(col, new Color(241/255f, 164/255f, 1f));
        }
        if (transform.name == "18_7")
        {
            LoadLipstick(col, new Color(160/255f, 166/255f, 1f));
        }
        if (transform.name == "18_8")
        {
            LoadLipstick(col, new Color(159/255f, 218/255f, 1f));
        }

        RestoreAfterMakeup(col);
    }

    /// <summary>
    /// Requests the mouth sprite through ModelSpineManager, and only if a sprite comes back, places
    /// it on index 43, enables it and tints it. The player is looked up inside the callback from
    /// the collider passed in.
    /// </summary>
    void LoadLipstick(Collider2D col, Color color)
    {
        ModelSpineManager.LoadSprite("Assets/ElsaDex/Level21/Texture/CreatePerson/mouth/1.png", (Sprite sprite) =>
        {
            if (sprite != null)
            {
                DragToolPlayer dp = col.transform.parent.GetComponent<DragToolPlayer>();
                dp.modelSpine.ChangeBone(43, sprite, true);
                dp.modelSpine.SetEnable(43, true);
                dp.modelSpine.SetColor(43, color);
            }
        }, 21);
    }

    #endregion

    #region 肤色

    /// <summary>
    /// Same sequence as SprayCo, centred on the head; the exact name then picks the colour passed
    /// to ChangeSkinColor.
    /// </summary>
    IEnumerator PiFuCo(Collider2D col)
    {
        PrepareMakeup(col, new Vector3(0f, 0f, 0f));

        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;

        transform.DOMove(leftPosition, 0f).OnComplete(() =>
        {
            transform.Find("1_1").gameObject.SetActive(true);
            transform.DOMove(rightPosition, 1f).OnComplete(() =>
            {
                transform.Find("1_1").gameObject.SetActive(false);
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                });
            });
        });

        yield return new WaitForSeconds(2f);

        transform.GetComponent<Rigidbody2D>().gravityScale = 1f;
        Util.PlaySoundName("eye wink");
        DragToolPlayer dp = col.transform.parent.GetComponent<DragToolPlayer>();
        dp.ShowLogoParticle();

        if (transform.name == "43")
        {
            dp.modelSpine.ChangeSkinColor(new Color(251/255f,210/255f,201/255f), false);
        }
        if (transform.name == "43_1")
        {
            dp.modelSpine.ChangeSkinColor(new Color(202/255f, 131/255f, 96/255f), false);
        }
        if (transform.name == "43_2")
        {
            dp.modelSpine.ChangeSkinColor(new Color(245/255f, 186/255f, 130/255f), false);
        }
        if (transform.name == "43_3")
        {
            dp.modelSpine.ChangeSkinColor(new Color(249/255f, 214/255f, 180/255f), false);
        }
        if (transform.name == "43_4")
        {
            dp.modelSpine.ChangeSkinColor(new Color(193/255f, 159/255f, 125/255f), false);
        }
        if (transform.name == "43_5")
        {
            dp.modelSpine.ChangeSkinColor(new Color(190/255f, 100/255f, 55/255f), false);
        }

        RestoreAfterMakeup(col);
    }

    #endregion

    #region 脸红

    /// <summary>
    /// Same sequence as JianMeiCo, placed 0.3 above the head. The exact name picks one of six blush
    /// sprite paths, from 45 mapping to 1.png through 45_5 mapping to 6.png.
    /// </summary>
    IEnumerator LianHongCo(Collider2D col)
    {
        PrepareMakeup(col, new Vector3(0f, 0.3f, 0f));

        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;

        transform.DOMove(leftPosition, 0f).OnComplete(() =>
        {
            transform.DOMove(rightPosition, 1f).OnComplete(() =>
            {
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                });
            });
        });

        yield return new WaitForSeconds(2f);

        transform.GetComponent<Rigidbody2D>().gravityScale = 1f;
        Util.PlaySoundName("eye wink");
        col.transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        if (transform.name == "45")
        {
            LoadBlush(col, "Assets/ElsaDex/Level21/Texture/CreatePerson/blush/1.png");
        }
        if (transform.name == "45_1")
        {
            LoadBlush(col, "Assets/ElsaDex/Level21/Texture/CreatePerson/blush/2.png");
        }
        if (transform.name == "45_2")
        {
            LoadBlush(col, "Assets/ElsaDex/Level21/Texture/CreatePerson/blush/3.png");
        }
        if (transform.name == "45_3")
        {
            LoadBlush(col, "Assets/ElsaDex/Level21/Texture/CreatePerson/blush/4.png");
        }
        if (transform.name == "45_4")
        {
            LoadBlush(col, "Assets/ElsaDex/Level21/Texture/CreatePerson/blush/5.png");
        }
        if (transform.name == "45_5")
        {
            LoadBlush(col, "Assets/ElsaDex/Level21/Texture/CreatePerson/blush/6.png");
        }

        RestoreAfterMakeup(col);
    }

    /// <summary>
    /// Same pattern as LoadLipstick on index 46, with no tint.
    /// </summary>
    void LoadBlush(Collider2D col, string path)
    {
        ModelSpineManager.LoadSprite(path, (Sprite sprite) =>
        {
            if (sprite != null)
            {
                DragToolPlayer dp = col.transform.parent.GetComponent<DragToolPlayer>();
                dp.modelSpine.ChangeBone(46, sprite, true);
                dp.modelSpine.SetEnable(46, true);
            }
        }, 21);
    }

    #endregion

    /// <summary>
    /// Parks the item at the head position plus offset, with gravity, physics, collider and drag
    /// off. It also disables the head collider, the player's drag, the scroll view and the people
    /// button. RestoreAfterMakeup re-enables all of these except the button, which the tween's last
    /// callback re-enables.
    /// </summary>
    void PrepareMakeup(Collider2D col, Vector3 offset)
    {
        transform.GetComponent<DragToolLevel21>().ColLayers = "";
        transform.GetComponent<DragToolLevel21>().ColLayer[0] = "";
        transform.GetComponent<DragToolLevel21>().ColLayer[1] = "";
        this.col.enabled = false;
        transform.GetComponent<Rigidbody2D>().gravityScale = 0f;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        col.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        col.transform.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.GetComponent<Rigidbody2D>().gravityScale = 0f;
        transform.position = col.transform.position + offset;
        uiController.Menu.Find("people").GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// Sets ColLayers back to "0,1" and writes entries 0 and 1 directly instead of splitting again;
    /// raycastTarget is set on here as well.
    /// </summary>
    void RestoreAfterMakeup(Collider2D col)
    {
        col.transform.parent.GetComponent<UGUIDrag>().enabled = true;
        col.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        rb.simulated = true;
        this.col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.GetComponent<Rigidbody2D>().gravityScale = 1f;
        transform.GetComponent<DragToolLevel21>().ColLayers = "0,1";
        transform.GetComponent<DragToolLevel21>().ColLayer[0] = "0";
        transform.GetComponent<DragToolLevel21>().ColLayer[1] = "1";
    }
}

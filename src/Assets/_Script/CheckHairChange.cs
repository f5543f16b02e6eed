/*
 * Lets the player browse hair styles for the character seated in sitroom and apply one. Update
 * shows the style list when sitroom holds exactly one child and hides it when sitroom empties. The
 * left and right buttons move the single active child of list with wraparound and store the number
 * parsed from its name in nowIndex, which the change button passes to ChangeHair.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CheckHairChange : MonoBehaviour
{
    /// <summary>
    /// Style previews tinted by Show; each GameObject name must parse as an integer, since the
    /// active one's name becomes nowIndex.
    /// </summary>
    public Transform[] hairList;
    public Transform list, sitroom;
    private int nowIndex;

    void Start()
    {
        list = transform.Find("list");
        transform.Find("left").GetComponent<Button>().onClick.AddListener(()=>
        {
            // All three buttons do nothing while no character is seated or while the list is
            // hidden, for example for a non-adult.
            if (sitroom.childCount == 0){return;}
            if (!list.gameObject.activeInHierarchy){return;}
            Util.PlaySoundName("button_pop2");
            Plus();
        });
        transform.Find("right").GetComponent<Button>().onClick.AddListener(()=>
        {
            if (sitroom.childCount == 0){return;}
            if (!list.gameObject.activeInHierarchy){return;}
            Util.PlaySoundName("button_pop2");
            Minus();
        });
        transform.Find("change").GetComponent<Button>().onClick.AddListener(()=>
        {
            if (sitroom.childCount == 0){return;}
            if (!list.gameObject.activeInHierarchy){return;}
            Util.PlaySoundName("button_pop2");
            StartCoroutine(Change());
        });
    }

    void Update()
    {
        // A sitroom with two or more children matches neither branch, so the list keeps its
        // current state.
        if (sitroom.childCount == 1 && !list.gameObject.activeSelf)
        {
            Show();
            return;
        }
        if (sitroom.childCount == 0 && list.gameObject.activeSelf)
        {
            Hide();
        }
    }

    public void Show()
    {
        DragToolPlayer player = sitroom.GetChild(0).GetComponent<DragToolPlayer>();
        // Non-adults return before the list is activated, so Update calls Show again next frame
        // for as long as the seat stays occupied.
        if (player.modelSpine.age != "adult"){return;}
        list.gameObject.SetActive(true);
        for (int i = 0; i < hairList.Length; i++)
        {
            hairList[i].Find("hair_0").GetComponent<Image>().color = player.modelSpine.GetHairColor();
            if (hairList[i].Find("hair_b_0"))
            {
                hairList[i].Find("hair_b_0").GetComponent<Image>().color = player.modelSpine.GetHairColor();
            }

            if (hairList[i].gameObject.activeInHierarchy)
            {
                nowIndex = int.Parse(hairList[i].gameObject.name);
            }
        }
    }

    void Hide()
    {
        list.gameObject.SetActive(false);
    }

    void Plus()
    {
        // Steps from the first active child to the next one, wrapping from the last child to child
        // 0; with three children and child 2 active, child 0 becomes active. Nothing changes if no
        // child is active.
        for (int i = 0; i < list.childCount; i++)
        {
            if (list.GetChild(i).gameObject.activeSelf)
            {
                if (i + 1 < list.childCount)
                {
                    list.GetChild(i).gameObject.SetActive(false);
                    list.GetChild(i+1).gameObject.SetActive(true);
                    nowIndex = int.Parse(list.GetChild(i + 1).gameObject.name);
                    return;
                }
                else
                {
                    list.GetChild(i).gameObject.SetActive(false);
                    list.GetChild(0).gameObject.SetActive(true);
                    nowIndex = int.Parse(list.GetChild(0).gameObject.name);
                    return;
                }
            }
        }
    }

    void Minus()
    {
        // Scans from the end, so the last active child steps back one, wrapping from child 0 to
        // the final child.
        for (int i = list.childCount-1; i >= 0; i--)
        {
            if (list.GetChild(i).gameObject.activeSelf)
            {
                if (i - 1 >= 0)
                {
                    list.GetChild(i).gameObject.SetActive(false);
                    list.GetChild(i - 1).gameObject.SetActive(true);
                    nowIndex = int.Parse(list.GetChild(i - 1).gameObject.name);
                    return;
                }
                else
                {
                    list.GetChild(i).gameObject.SetActive(false);
                    list.GetChild(list.childCount-1).gameObject.SetActive(true);
                    nowIndex = int.Parse(list.GetChild(list.childCount - 1).gameObject.name);
                    return;
                }
            }
        }
    }

    IEnumerator Change()
    {
        // Hiding the change button for the 2-second wait keeps a second click from starting
        // another change.
        transform.Find("change").gameObject.SetActive(false);
        transform.Find("Smoke").GetComponent<ParticleSystem>().Play();
        // This object's name selects the male or the female hair set.
        if (gameObject.name == "boy")
        {
            DragToolPlayer player = sitroom.GetChild(0).GetComponent<DragToolPlayer>();
            player.modelSpine.ChangeHair("hairmale",nowIndex);
        }
        else
        {
            DragToolPlayer player = sitroom.GetChild(0).GetComponent<DragToolPlayer>();
            player.modelSpine.ChangeHair("hairfemale",nowIndex);
        }

        yield return new WaitForSeconds(2f);
        transform.Find("change").gameObject.SetActive(true);
    }
}

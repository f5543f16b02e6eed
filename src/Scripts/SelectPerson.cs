/*
 * Shows a horizontally scrolling row of character slots, three normally and thirty with a
 * subscription. Each slot is made from personPrefab and named by its one-based number. A slot
 * whose saved age exists in PlayerPrefs shows a character model instead of its placeholder.
 * Tapping a slot scrolls to it and raises its platform with DOTween, and tapping the raised slot
 * again opens CreatePerson for that index. The static Show loads the panel from an asset bundle,
 * and purchase callbacks rebuild the row through RefreshSubscription.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectPerson : MonoBehaviour
{
    public Transform content;
    public Transform personPrefab;
    public Transform btnIap;
    public Transform btnBanner;
    public Transform moregame;
    /// <summary>
    /// Slot whose platform is currently raised; it is set only when the raise tween completes.
    /// </summary>
    private Transform liftPerson = null;
    /// <summary>
    /// Number of slots built so far; it starts at zero, so the first UpdateContent builds every
    /// slot.
    /// </summary>
    private int personNum = 0;
    private bool isInMap = false;
    /// <summary>
    /// Blocks new taps while a raise tween is running; that tween's completion clears it.
    /// </summary>
    private bool isLifting = false;

    void Start()
    {
        GameObject go = GameObject.Find("Canvas");
        if (go == null)
        {
            go = GameObject.Find("Menu");
        }
        // On screens wider than 2:1, the exit button shifts right and the more-games button shifts
        // left by 20 units.
        float offset = 0;
        if ((float)Screen.width / Screen.height > 2)
        {
            offset = 20;
        }

        // The exit layout is scaled by 2.22: its position is (111, -111) plus the offset, and it
        // is about 160 units square.
        float scale = 2.22f;
        transform.Find("Exit").GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -50) * scale + new Vector2(offset, 0);
        transform.Find("Exit").GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale;

        // 设置按钮大小
        float _scale = (float)Screen.width / Screen.height * 0.7f;
        if (_scale < 1)
        {
            _scale = 1;
        }
        if ((float)Screen.width / Screen.height < 2)
        {
            _scale *= 1.3f;
        }
        moregame.GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 120) * _scale + new Vector2(-offset, 0);
        moregame.localScale = Vector3.one * _scale;

        // The banner scales with canvas width and is capped at 1: a 1320-wide canvas gives (1320 -
        // 500) / 1639.4 ≈ 0.5.
        float btnScale = (go.GetComponent<RectTransform>().sizeDelta.x - 500) / 1639.4f;
        btnScale = Mathf.Min(btnScale, 1);
        btnBanner.localScale = Vector3.one * btnScale;

        UpdateContent();

        // A zero-length tween snaps the row to x -380 at once.
        content.DOLocalMoveX(-380, 0);
    }

    #region test
    /// <summary>
    /// Zero-based index of the slot last opened through CreatePerson, or -1; RefreshPerson shows
    /// the delete button when it refreshes that slot.
    /// </summary>
    private int selectPerson = -1;
    #endregion


    void OnDestroy()
    {
    }

    public void UpdateContent()
    {
        // Slots are only added. An unchanged count returns early, and otherwise the loop runs from
        // the old count to the new one, so going from 3 to 30 creates slots 4 to 30 and leaves the
        // first three as they are.
        int lastNum = personNum;
        if (MainAppUtil.Instance.isSubscription)
        {
            personNum = 30;
        }
        else
        {
            personNum = 3;
        }
        if (lastNum == personNum)
        {
            return;
        }

        GameObject go = GameObject.Find("Canvas");
        if (go == null)
        {
            go = GameObject.Find("Menu");
        }
        // Slots start half the canvas width in and sit 380 apart: with a 1920-wide canvas, slot 1
        // is at x 960 and slot 3 at x 1720.
        float offset = go.GetComponent<RectTransform>().sizeDelta.x / 2f;
        for (int i = lastNum; i < personNum; i++)
        {
            Transform _person = GameObject.Instantiate(personPrefab);
            _person.SetParent(content);
            _person.name = (i + 1).ToString();
            _person.localScale = Vector3.one;
            _person.localPosition = Vector3.zero;
            _person.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 380 + offset, -567);
            _person.gameObject.SetActive(true);
            RefreshPerson(i);
        }

        // 去掉购买按钮
        if (personNum == 3)
        {
            btnIap.GetComponent<RectTransform>().anchoredPosition = new Vector3(personNum * 380 + offset, -500, 0);
        }
        else
        {
            btnIap.gameObject.SetActive(false);
            btnBanner.gameObject.SetActive(false);
            moregame.gameObject.SetActive(false);
        }

        // Content width covers every slot, plus 580 extra units and the leading offset.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(personNum * 380 + 580 + offset, 300);
        // Making the purchase button the last sibling puts it after any slots created in this
        // call.
        btnIap.SetAsLastSibling();
    }

    /// <summary>
    /// index is zero-based. The slot is found by its one-based name, and its saved model by the
    /// create_model_{index} PlayerPrefs keys. An empty saved age leaves the slot untouched.
    /// </summary>
    public void RefreshPerson(int index)
    {
        Transform item = content.Find((index + 1).ToString());
        string model_key = "create_model_" + index;
        string age = PlayerPrefs.GetString(model_key + "_age", "");
        if (!string.IsNullOrEmpty(age))
        {
            // Hides the placeholder and every model under PersonPos before the one matching the
            // age is shown or created.
            item.Find("lift/person").gameObject.SetActive(false);
            for (int i = 0; i < item.Find("lift/PersonPos").childCount; i++)
            {
                item.Find("lift/PersonPos").GetChild(i).gameObject.SetActive(false);
            }
            // No child is named after this age yet, so a model is created through a callback. It
            // starts at zero scale and is set to full size only in a deferred call.
            if (item.Find("lift/PersonPos/" + age) == null)
            {
                ModelSpineManager.CreateModel(model_key, (_model) =>
                {
                    _model.SetParent(item.Find("lift/PersonPos"));
                    _model.localPosition = Vector3.zero;
                    _model.localScale = Vector3.zero;
                    _model.localEulerAngles = Vector3.zero;
                    MainAppUtil.Instance.DelayCallback(() =>
                    {
                        _model.localScale = Vector3.one;
                    }, 0);
                });
            }
            else
            {
                // A model for this age already exists, so it is reused: it gets this slot's key
                // and its Restore is called.
                item.Find("lift/PersonPos/" + age).gameObject.SetActive(true);
                item.Find("lift/PersonPos/" + age).GetComponent<ModelSpineManager>().modelName = model_key;
                item.Find("lift/PersonPos/" + age).GetComponent<ModelSpineManager>().Restore();
            }

            // The delete button for the selected slot is looked up on liftPerson, not on item.
            if (this.selectPerson == index)
            {
                liftPerson.Find("delete").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the row after a purchase flow, then refreshes whichever controller is found. The
    /// UIController on GameUI is tried first; otherwise the MapController on Canvas refreshes its
    /// store and shows its more-games button.
    /// </summary>
    public void RefreshSubscription()
    {
        UpdateContent();

        if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
        {
            GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription();
        }
        else if (GameObject.Find("Canvas") && GameObject.Find("Canvas").GetComponent<MapController>() != null)
        {
            GameObject.Find("Canvas").GetComponent<MapController>().RefreshStore();
            GameObject.Find("Canvas").GetComponent<MapController>().ShowMoregame(true);
        }
    }
    public void OnClickReturn()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        Destroy(gameObject);
    }
    public void OnClickIap()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");

        string eventName = "doll_play";
        var parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters.Add("button", "click");
        parameters.Add("item", "box");
        AnalyticsManager.SendEvent(eventName, parameters);

        Subscription.OpenUI("create_new_doll", () =>
        {
            RefreshSubscription();
        });
    }
    public void OnClickBanner()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");

        string eventName = "doll_play";
        var parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters.Add("button", "click");
        parameters.Add("item", "iap_banner");
        AnalyticsManager.SendEvent(eventName, parameters);
        
        Subscription.OpenUI("create_new_doll_banner", () =>
        {
            RefreshSubscription();
        });
    }
    /// <summary>
    /// taizi is a slot whose name is its one-based number. A second tap on the raised slot stores
    /// create_model_current and opens CreatePerson. Any other tap lowers the raised slot and raises
    /// this one, and isLifting stays set until that raise finishes.
    /// </summary>
    public void OnClickPerson(Transform taizi)
    {
        if (isLifting)
        {
            return;
        }
        isLifting = true;
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (taizi == liftPerson)
        {
            selectPerson = int.Parse(taizi.name) - 1;
            PlayerPrefs.SetInt("create_model_current", selectPerson);
            bool isCreate = liftPerson.Find("lift/person").gameObject.activeSelf;

            string eventName = "doll_play";
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            parameters.Add("button", "click");
            parameters.Add("item", "doll");
            AnalyticsManager.SendEvent(eventName, parameters);

            CreatePerson.Show(selectPerson);
            isLifting = false;
            return;
        }
        if (liftPerson != null)
        {
            PersonLift(liftPerson, false);
        }
        PersonLift(taizi, true);
    }
    public void OnClickDelete()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (liftPerson != null)
        {
            // Slot names are one-based, so slot "2" maps to index 1 for DelPeople.
            int index = int.Parse(liftPerson.name) - 1;
            liftPerson.Find("lift/person").gameObject.SetActive(true);
            for (int i = 0; i < liftPerson.Find("lift/PersonPos").childCount; i++)
            {
                // Only visible models are deleted; hidden ones under PersonPos are left in place.
                if (liftPerson.Find("lift/PersonPos").GetChild(i).gameObject.activeSelf)
                {
                    liftPerson.Find("lift/PersonPos").GetChild(i).GetComponent<ModelSpineManager>().Delete();
                    liftPerson.Find("lift/PersonPos").GetChild(i).gameObject.SetActive(false);
                }
            }
            liftPerson.Find("delete").gameObject.SetActive(false);
            
            if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
            {
                GameObject.Find("GameUI").GetComponent<UIController>().DelPeople(index);
            }

            string eventName = "doll_play";
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            parameters.Add("button", "delete");
            parameters.Add("item", "doll");
            AnalyticsManager.SendEvent(eventName, parameters);
        }
    }

    private void PersonLift(Transform taizi, bool islift)
    {
        if (islift)
        {
            // Scrolls 380 units per slot: slot "1" brings the row to x 0 and slot "4" to x -1140.
            content.DOLocalMoveX(-380 * (int.Parse(taizi.name) - 1), 0.5f);

            taizi.Find("behind").GetComponent<Image>().enabled = true;
            taizi.Find("front").GetComponent<Image>().enabled = true;
            taizi.Find("lift").GetComponent<Image>().enabled = true;

            // The raise ends at y -200. Only then does the slot become liftPerson and show its
            // delete button, if its placeholder is hidden because a model is present.
            taizi.Find("lift").transform.DOLocalMoveY(-200, 0.5f).OnComplete(() =>
            {
                liftPerson = taizi;
                if (!taizi.Find("lift/person").gameObject.activeSelf)
                {
                    taizi.Find("delete").gameObject.SetActive(true);
                }
                isLifting = false;
            }); ;
        }
        else
        {
            taizi.Find("delete").gameObject.SetActive(false);
            // Lowering returns the platform to y -296 and turns off its images when the tween
            // ends. liftPerson is not cleared here; it is replaced when the next raise completes.
            taizi.Find("lift").transform.DOLocalMoveY(-296, 0.5f).OnComplete(() =>
            {
                taizi.Find("behind").GetComponent<Image>().enabled = false;
                taizi.Find("front").GetComponent<Image>().enabled = false;
                taizi.Find("lift").GetComponent<Image>().enabled = false;
            });
        }
    }

    void OnDisable()
    {
        // Frees assets that are no longer referenced once the panel is disabled or destroyed.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Sends the entry analytics, then loads the panel prefab from the asset bundle and
    /// instantiates it under uiParent, storing inMap on it. If the bundle or prefab does not load,
    /// nothing is shown.
    /// </summary>
    public static void Show(Transform uiParent, string eventPlacementName, bool inMap)
    {
        AnalyticsManager.SendEvent("create_new_doll", new System.Collections.Generic.Dictionary<string, string> { ["placement"] = eventPlacementName });

        string eventName = "doll_enter";
        var parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters.Add("sub_app_id", "doll");
        parameters.Add("from", inMap ? "map" : "subapp");
        AnalyticsManager.SendEvent(eventName, parameters);

        string bundleName = "mainapp/mainapp_select_person.unity3d";

        AssetBundleManager.Instance.LoadAsset(bundleName, (obj) =>
        {
            if (obj != null)
            {
                GameObject res = obj.LoadAsset<GameObject>("SelectPerson");
                if (res != null)
                {
                    var go = GameObject.Instantiate(res, uiParent);
                    go.transform.localPosition = Vector3.zero;
                    go.GetComponent<SelectPerson>().isInMap = inMap;
                }
            }
        });
    }
}

/*
 * Drives the home map screen, a horizontally paged scroll of room buttons with menu, store and
 * promotion buttons around it. Start fits the layout to the screen's aspect ratio, builds the room
 * buttons from the app list in MainAppUtil's detailConfig, restores the page of the last room
 * entered, and handles one-time analytics and any action queued by a room that sent the player
 * back. Update snaps the content to a page when a drag is released, wraps between the first and
 * last pages, and pulses the icons of the current page's open rooms one at a time. OnClickRoom
 * zooms into the chosen room and then hands control to MainAppUtil.EnterApp. The store and
 * promotion buttons stay visible only while there is no subscription, and RefreshStore reapplies
 * this after the subscription UI closes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Map panel. Start must run before Update's paging and pulsing, because both index pagePosX and
/// roomlist, which only Start fills.
/// </summary>
public class MapController : BaseUIPanel
{
	public Transform content;
	public Transform level;
	public Transform btnStore;
	public Transform btnBuyAds;
	public Sprite freeSprite;
	public Sprite newSprite;
	public Material grayMat;
	/// <summary>
	/// Entry i holds the child of level named i+1, so room numbers start at 1. An entry is null
	/// when level has no child with that name.
	/// </summary>
	private Transform[] roomlist;

	private Transform storeTip;

	/// <summary>
	/// pageIndex selects both the content's x position in pagePosX and the slice of roomScaleOrder
	/// that gets pulsed.
	/// </summary>
	int pageSum = 6; int pageIndex;
	/// <summary>
	/// Target local x of content for each page, filled in Start for the current aspect ratio. Later
	/// pages have more negative values.
	/// </summary>
	float[] pagePosX = new float[6];
	/// <summary>
	/// Content x recorded on mouse down, so the release can measure the drag distance.
	/// </summary>
	float lastContentX;

	/// <summary>
	/// Cleared once a room is entered, which stops paging during the zoom into that room.
	/// </summary>
	bool canScrollPage = true;

	/// <summary>
	/// Room numbers grouped by page. Page p covers roomScaleLength[p] entries starting at
	/// roomScaleBegin[p]. For example, page 1 covers indices 9 to 17.
	/// </summary>
	int[] roomScaleOrder = new int[] { 18, 10, 9, 12, 4, 17, 2, 16, 11, 33, 5, 31, 35, 32, 36, 30, 37, 34, 26, 39, 24, 38, 27, 15, 25, 14, 13, 22, 21, 20, 40, 23, 29, 19, 28, 41, 43, 3, 6, 1, 8, 7, 44, 42, 51, 50, 52, 49, 47, 48, 46, 45, 53 };
	int[] roomScaleBegin = new int[] { 0, 9, 18, 27, 36, 44 };
	int[] roomScaleLength = new int[] { 9, 9, 9, 9, 8, 9 };
	bool canRoomScale;
	int roomScaleIndex;
	float detalTime;

	/// <summary>
	/// Letter of the current promotion. It selects the imgX child under btnBuyAds/Image and becomes
	/// part of the source passed to Subscription.OpenUI.
	/// </summary>
	string NowbigSale = "A";
	protected override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		MainAppUtil.Instance.UpdateSubscription();
		// Neither screenScale nor any later step reads this value.
		float screenScale = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y / 1280f;
		float bgScale = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x / 2367;
		Input.multiTouchEnabled = false;
		float checkPos = 0f;

		// Picks one of three hand-tuned layouts: above 2:1, above 1.44:1, or narrower. checkPos is
		// non-zero only in the widest layout, where it moves the corner buttons inward.
		float ratio = (float)Screen.width / Screen.height;
		if (ratio > 2f)
		{
			checkPos = 20;
			content.localScale = Vector3.one * 1.3f;
			pagePosX[0] = -910;
			pagePosX[1] = -3400;
			pagePosX[2] = -5690;
			pagePosX[3] = -8450;
			pagePosX[4] = -11175;
			pagePosX[5] = -14000;
			content.localPosition = new Vector3(pagePosX[0], content.localPosition.y + 170);
			btnStore.Find("en").localScale = Vector3.one * 1.2f;
			btnStore.Find("ch").localScale = Vector3.one * 1.2f;
		}
		else if (ratio > 1.44f)
		{
			content.localScale = Vector3.one * 1.2f;
			// The first page offset follows the canvas width, so a canvas 2276 wide gives exactly
			// -905.
			pagePosX[0] = -905 + GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x - 2276;
			if (ratio > 1.65f)
			{
				pagePosX[1] = -3300;
				pagePosX[2] = -5500;
				pagePosX[3] = -8090;
			}
			else
			{
				pagePosX[1] = -3500;
				pagePosX[2] = -5600;
				pagePosX[3] = -8150;
			}
			pagePosX[4] = -10620;
			// Moves the last page right as the ratio grows. At 16:9 the ratio is about 1.778, so
			// the value is about -13070 + 169 = -12901.
			pagePosX[5] = -13070 + (ratio - 1.44f) * 500;
			content.localPosition = new Vector3(pagePosX[0], content.localPosition.y + 108);
			btnStore.Find("en").localScale = Vector3.one * 1.2f;
			btnStore.Find("ch").localScale = Vector3.one * 1.2f;
		}
		else
		{
			pagePosX[0] = -940;
			pagePosX[1] = -2810;
			pagePosX[2] = -4630;
			pagePosX[3] = -6800;
			pagePosX[4] = -8900;
			pagePosX[5] = -10880;
			content.localPosition = new Vector3(pagePosX[0], content.localPosition.y);
		}

		// The flag makes the loading-finish event go out once per install. The time spent is the
		// current Unix time in ms, minus the stored start time, divided by 1000 to give seconds.
		if (PlayerPrefs.GetInt("send_loading_finish_event", 0) == 0)
		{
			PlayerPrefs.SetInt("send_loading_finish_event", 1);
			System.TimeSpan timeSpan = new System.TimeSpan(System.DateTime.UtcNow.Ticks
				- new System.DateTime(1970, 1, 1, 0, 0, 0).Ticks);
			long timeStep = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "first_loading_start_time", 0L);
			long spenttime = ((long)timeSpan.TotalMilliseconds - timeStep) / 1000;
			AnalyticsManager.SendEvent("home_loading_finish", new Dictionary<string, string>(){
				{"time_spent", string.Format("{0}", spenttime)},
			});
		}
		Util.PlayBGM("map");
		PlayerPrefs.SetString("sub_app_id", "mainapp");

		roomlist = new Transform[MainAppUtil.Instance.detailConfig.appList.Length];
		for (int i = 0; i < MainAppUtil.Instance.detailConfig.appList.Length; i++)
		{
			// Room objects are looked up by name, so a child named "3" belongs to appList[2].
			roomlist[i] = level.Find((i+1).ToString());
			if (roomlist[i] != null)
			{
				if (MainAppUtil.Instance.IsChinese)
				{
					roomlist[i].Find("icon/en").gameObject.SetActive(false);
					roomlist[i].Find("icon/ch").gameObject.SetActive(true);
				}

				// Closed rooms show a lock, hide play and the light, and turn every Image gray.
				// Open unlocked rooms only resize the play image. Open locked rooms that are new
				// get newSprite.
				if (!MainAppUtil.Instance.detailConfig.appList[i].isOpen)
				{
					roomlist[i].Find("lock").gameObject.SetActive(true);
					roomlist[i].Find("play").gameObject.SetActive(false);
					if (roomlist[i].Find("icon/light"))
					{
						roomlist[i].Find("icon/light").gameObject.SetActive(false);
					}
					foreach (var item in roomlist[i].GetComponentsInChildren<Image>())
					{
						item.material = grayMat;
					}
				}
				else if (!MainAppUtil.Instance.detailConfig.appList[i].isLock)
				{
					roomlist[i].Find("play").GetComponent<Image>().SetNativeSize();
				}
				else if (MainAppUtil.Instance.detailConfig.appList[i].isNew)
				{
					roomlist[i].Find("play").GetComponent<Image>().sprite = newSprite;
					roomlist[i].Find("play").GetComponent<Image>().SetNativeSize();
				}

				// Copies i into a local so each listener keeps its own room number rather than the
				// final loop value.
				int index = i;
				roomlist[i].GetComponent<Button>().onClick.AddListener(
					()=>{
						OnClickRoom(index+1);
					}
				);
			}
		}

		if (MainAppUtil.Instance.IsChinese)
		{
			storeTip = btnStore.Find("ch");
			btnBuyAds.Find("Image/tips/cn").gameObject.SetActive(true);
			btnBuyAds.Find("Image/tips_1/cn").gameObject.SetActive(true);
		}
		else
		{
			storeTip = btnStore.Find("en");
		}
		if (!Util.IsSubscripted())
		{
			// Only when there is no subscription: after the 2-second rotate tween on this panel
			// ends, the promotion image slides to its local origin over 1 second.
			transform.DOLocalRotate(Vector3.zero, 2, RotateMode.Fast).OnComplete(()=>{
				btnBuyAds.Find("Image").DOLocalMove(Vector3.zero, 1);
			});
		}

		// The four corner buttons use a 72-unit size and a 50 or 133 offset from the corners,
		// scaled by 2.22. Left-side buttons shift right by checkPos and right-side buttons shift
		// left by it.
		float scale = 2.22f;
		transform.Find("Menu/reset").GetComponent<RectTransform>().anchoredPosition = new Vector2 (50, -50) * scale + new Vector2 (checkPos, 0);
		transform.Find("Menu/reset").GetComponent<RectTransform>().sizeDelta =  Vector2.one * 72 * scale;
		transform.Find("Menu/store").GetComponent<RectTransform>().anchoredPosition = new Vector2 (133, -50) * scale + new Vector2 (checkPos, 0);
		transform.Find("Menu/store").GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale;
		transform.Find("Menu/pinchPerson").GetComponent<RectTransform>().anchoredPosition = new Vector2 (-50, -50) * scale + new Vector2 (-checkPos, 0);
		transform.Find("Menu/pinchPerson").GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * scale;
		transform.Find("Menu/decorate").GetComponent<RectTransform>().anchoredPosition = new Vector2 (-133, -50) * scale + new Vector2 (-checkPos, 0);
		transform.Find("Menu/decorate").localScale = Vector3.one * 72f / 128 * scale;

		// Scale of the more-games button. It is ratio × 0.7, at least 1, then × 1.3 when the ratio
		// is below 2. A ratio of 1.5 gives 1.05 × 1.3 = 1.365. A ratio of 2.2 gives 1.54.
		float bsacleDownScale = ratio * 0.7f;
		if (bsacleDownScale < 1)
			bsacleDownScale = 1;
		if (ratio < 2)
			bsacleDownScale = bsacleDownScale * 1.3f;
		Transform tfrealmore = transform.Find("Menu/[MoreGameButton]");
		tfrealmore.GetComponent<RectTransform>().anchoredPosition = new Vector2(-120, 120) * bsacleDownScale + new Vector2(-checkPos, 0);
		tfrealmore.localScale = Vector3.one * bsacleDownScale;
		btnBuyAds.localScale = Vector3.one * bgScale * 1.5f;


		PlayerPrefs.SetString("moregamefrom", "map");
		ShowMoregame(true);
		StartCoroutine(ShowStoreTip());
		if (PlayerPrefs.GetInt("send_map_event", 0) == 0)
		{
			PlayerPrefs.SetInt("send_map_event", 1);
			AnalyticsManager.SendEvent("map");
		}
		RefreshStore();

		// On the first visit a mask blocks input and room 5 opens automatically after 1 second. On
		// later visits the update check runs and icon pulsing starts after 3 seconds.
		if (PlayerPrefs.GetInt("first_enter_room", 0) == 0)
		{
			transform.Find("mask").gameObject.SetActive(true);
			MainAppUtil.Instance.DelayCallback(
				()=>{
					OnClickRoom(5);
				},
				1f
			);
		}
		else
		{
			MainAppUtil.Instance.CheckUpdate();
			MainAppUtil.Instance.DelayCallback(
				()=>{
					canRoomScale = true;
				},
				3f
			);
		}

		// Finds the page that holds the last room entered. The default room 5 sits at index 10 of
		// roomScaleOrder. That is at least roomScaleBegin[1] (9) but below roomScaleBegin[2] (18),
		// so the map opens on page 1. If the id is not in the order, pageIndex keeps its current
		// value.
		int lastId = PlayerPrefs.GetInt("last_app_id", 5);
		for (int i = 0; i < roomScaleOrder.Length; i++)
		{
			if (roomScaleOrder[i] == lastId)
			{
				for (int j = 0; j < roomScaleBegin.Length; j++)
				{
					if (i >= roomScaleBegin[j])
					{
						pageIndex = j;
					}
				}
				break;
			}
		}
		content.DOLocalMoveX(pagePosX[pageIndex], 0);
		AnalyticsManager.SendEvent("map_impression", new Dictionary<string, string>{
			{"map_menu", "map"+(pageIndex+1)}
		});
		if (Application.isEditor)
		{
			PlayerPrefs.SetString("remote_url", "https://cdn.example/ios/test/13/");
		}

		// The reason is read once and then reset to "none" below, so it acts only on the first map
		// load after a room set it.
		string jumpMapReason = PlayerPrefs.GetString("subapp_backmap_reason", "none");
		if (jumpMapReason == "subscription" || jumpMapReason == "iap")
		{
			Subscription.OpenUI("third_ads_show", 
				()=>{
					if (MainAppUtil.Instance.isSubscription)
					{
						// If the player is subscribed when the subscription UI closes, every
						// object tagged SubscripLock or AdsLock is destroyed.
						GameObject[] hasSubscripLocks = GameObject.FindGameObjectsWithTag("SubscripLock");
						GameObject[] hasAdsLocks = GameObject.FindGameObjectsWithTag("AdsLock");
						for (int i = 0; i < hasSubscripLocks.Length; i++)
						{
							Destroy(hasSubscripLocks[i]);
						}
						for (int i = 0; i < hasAdsLocks.Length; i++)
						{
							Destroy(hasAdsLocks[i]);
						}
					}
				}
			);
		}
		else if (jumpMapReason == "ads")
		{
			SDKManager.Instance.ShowAds(ApplovinManager.AdsType.video, "subapp_backmap", (ret)=>{});
		}
		PlayerPrefs.SetString("subapp_backmap_reason", "none");

		// When a reset is pending, a random topic from 1 to 5 is stored and shown, so 1 gives "A".
		// Otherwise a stored n shows letter 'A'+n and stores n+1. A stored 5 first wraps to 0,
		// which gives the cycle B, C, D, E, A. A stored 0 shows nothing and leaves NowbigSale at
		// "A".
		int bigsaletopic = 1;
		if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "bigsale_needtoreset", true))
		{
			SQLiteExtension.SQLite.Instance.SetValue("mainapp", "bigsale_needtoreset", false);
			bigsaletopic = UnityEngine.Random.Range(1, 6);
			SQLiteExtension.SQLite.Instance.SetValue("mainapp", "bigsale", bigsaletopic);
			NowbigSale = ((char)(65 + bigsaletopic-1)).ToString() ?? "";
			btnBuyAds.Find("Image").Find("img"+NowbigSale).gameObject.SetActive(true);
		}
		else
		{
			if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "bigsale", 0) != 0)
			{
				if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "bigsale", 0) == 5)
				{
					SQLiteExtension.SQLite.Instance.SetValue("mainapp", "bigsale", 0);
				}
				
				NowbigSale = ((char)(65 + SQLiteExtension.SQLite.Instance.GetValue("mainapp", "bigsale", 0))).ToString() ?? "";
				SQLiteExtension.SQLite.Instance.SetValue("mainapp", "bigsale", SQLiteExtension.SQLite.Instance.GetValue("mainapp", "bigsale", 0)+1);
				btnBuyAds.Find("Image").Find("img"+NowbigSale).gameObject.SetActive(true);
			}
		}
	}

	public void OnClickRoom(int index)
	{
		Util.PlaySoundName("Click button");
		// The button is disabled at once so repeated taps cannot start a second entry. It is
		// re-enabled only on the locked-room path.
		roomlist[index-1].GetComponent<Button>().enabled = false;
		string appname = "level"+index;
		// The status is saved for the analytics event sent after the zoom. The room index maps to
		// the app name "levelN".
		if (!MainAppUtil.Instance.detailConfig.GetInfoByName(appname).isOpen)
		{
			PlayerPrefs.SetString("sub_app_status", "coming_soon");
		}
		else if (MainAppUtil.Instance.detailConfig.GetInfoByName(appname).isLock)
		{
			PlayerPrefs.SetString("sub_app_status", "locked");
		}
		else
		{
			PlayerPrefs.SetString("sub_app_status", "unlocked");
		}

		// The lock icon that Start turned on decides the path. A locked room only logs a
		// "coming_soon" click and becomes tappable again after 1 second.
		if (roomlist[index-1].Find("lock").gameObject.activeSelf)
		{
			AnalyticsManager.SendEvent("subapp_click", new Dictionary<string, string>(){
				{"times", ""+PlayerPrefs.GetInt("subapp_click_times", 0)},
				{"sub_app_id", appname.Replace("level", "room")},
				{"status", "coming_soon"},
				{"show", "none"}
			});
			MainAppUtil.Instance.DelayCallback(()=>{
				roomlist[index-1].GetComponent<Button>().enabled = true;
			}, 1f);
		}
		else
		{
			canScrollPage = false;
			int clicktimes = PlayerPrefs.GetInt("subapp_click_times", 0);
			clicktimes++;
			PlayerPrefs.SetInt("subapp_click_times", clicktimes);
			PlayerPrefs.SetString("sub_app_id", appname.Replace("level", "room"));
			PlayerPrefs.SetInt("last_app_id", index);
			transform.Find("mask").gameObject.SetActive(true);
			int ver = MainAppUtil.Instance.detailConfig.GetInfoByName(appname).version;
			// The scroll view scales 3× and moves by the room's world position times -3 over 1
			// second, which brings the room to the center. The vertical target is clamped to the
			// range -9 to 11.
			float scale = 3f;
			Transform scrollview = transform.Find("Scroll View");
			scrollview.GetComponent<ScrollRect>().enabled = false;
			scrollview.DOScale(scale, 1).SetEase(Ease.InOutSine);
			scrollview.DOMove(new Vector3(roomlist[index-1].position.x  * -scale, 
					Mathf.Clamp(roomlist[index-1].position.y  * -scale+3f, -9, 11), roomlist[index-1].position.z), 1).SetEase(Ease.InOutSine)
					.OnComplete(()=>{
						// Marks the first room entry as done, which stops the automatic opening of
						// room 5 in Start.
						if (MainAppUtil.Instance.isSubscription || PlayerPrefs.GetInt("first_enter_room", 0) == 0)
						{
							PlayerPrefs.SetInt("first_enter_room", 1);
						}
						// For room 3 this loads the bundle
						// "level3/level3_level3page_scene.unity3d" and the scene "Level3Page",
						// with the version from the config.
						MainAppUtil.Instance.EnterApp(appname, 
							appname+"/"+appname+"_"+appname+"page_scene.unity3d", "Level" + index + "Page", ver);
						
						AnalyticsManager.SendEvent("subapp_click", new Dictionary<string, string>(){
							{"times", ""+clicktimes},
							{"sub_app_id", PlayerPrefs.GetString("sub_app_id", "")},
							{"status", PlayerPrefs.GetString("sub_app_status", "")},
							{"show", "none"}
						});
					});
		}
        
	}

	public void OnClickSetting()
	{
		Util.PlaySoundName("Cute Fun Buttons 1");
		MainAppUtil.Instance.ShowPopup("mainapp/mainapp_setting.unity3d", "Setting", null);
		AnalyticsManager.SendEvent("button_click", new Dictionary<string, string>(){
			{"from", "map"},{"button", "setting"}
		});
	}

	public void OnClickDecorate()
	{
		Util.PlaySoundName("Cute Fun Buttons 1");
		
		// The decorate entry skips the zoom and lock checks. It records the same click counter and
		// analytics fields as a room and always reports "unlocked".
		PlayerPrefs.SetString("sub_app_id", "decorate");
		int clicktimes = PlayerPrefs.GetInt("subapp_click_times", 0);
		clicktimes++;
		PlayerPrefs.SetInt("subapp_click_times", clicktimes);
		PlayerPrefs.SetString("sub_app_status", "unlocked");
		MainAppUtil.Instance.EnterApp("decorate", "decorate/decoratePage.unity3d", "DecoratePage", MainAppUtil.Instance.detailConfig.decorateVersion);
		AnalyticsManager.SendEvent("subapp_click", new Dictionary<string, string>(){
			{"times", ""+clicktimes},
			{"sub_app_id", PlayerPrefs.GetString("sub_app_id", "")},
			{"status", PlayerPrefs.GetString("sub_app_status", "")},
			{"show", "none"}
		});
	}

	public void OnClickCreate()
	{
		Util.PlaySoundName("Cute Fun Buttons 1");
		SelectPerson.Show(transform.Find("Menu"), "map", true);
	}

	public void OnClickReset()
	{
		Util.PlaySoundName("Cute Fun Buttons 1");
		MainAppUtil.Instance.ShowPopup("mainapp/mainapp_reset.unity3d", "Reset", null);
		AnalyticsManager.SendEvent("button_click", new Dictionary<string, string>(){
			{"from", "map"},{"button", "reset"}
		});
	}

	public void OnClickStore()
	{
		Util.PlaySoundName("Cute Fun Buttons 1");
		// The callback refreshes the store buttons, so they hide if a subscription was bought.
		Subscription.OpenUI("mainapp", ()=>{
			RefreshStore();
		});
	}
	public void OnClickBuyAds()
	{
		Util.PlaySoundName("Cute Fun Buttons 1");
		// The source name includes the promotion letter, for example "map_corner_B".
		Subscription.OpenUI("map_corner_"+NowbigSale, ()=>{
			RefreshStore();
		});
	}

	public void OnClickAds()
	{
		VitialManager.CreateVitialAd(ApplovinManager.AdsType.video);
	}
	
	public void ShowMoregame(bool isShow) {
		// The button shows only when isShow is true and there is no subscription.
		if (MainAppUtil.Instance.isSubscription || !isShow)
		{
			transform.Find("Menu/[MoreGameButton]").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Menu/[MoreGameButton]").gameObject.SetActive(true);
		}
    }

	/// <summary>
	/// Repeats forever while the object is active. Each cycle waits 0.5 s, shows the tip for 2 s,
	/// wobbles between -3 and 3 degrees over ten 0.1 s half-swings, fades out over 1 s, then hides
	/// and restores opacity before a 4 s pause.
	/// </summary>
	IEnumerator ShowStoreTip()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			storeTip.gameObject.SetActive(true);
			yield return new WaitForSeconds(2);
			storeTip.localEulerAngles = new Vector3(0, 0, -3);
			yield return storeTip.DOLocalRotate(new Vector3(0, 0, 3), 0.1f).SetLoops(10, LoopType.Yoyo).WaitForCompletion();
			storeTip.localEulerAngles = Vector3.zero;
			yield return storeTip.GetComponent<Image>().DOFade(0, 1).WaitForCompletion();
			storeTip.gameObject.SetActive(false);
			storeTip.GetComponent<Image>().color = Color.white;
			yield return new WaitForSeconds(4);
		}
	}

	/// <summary>
	/// Both purchase buttons are hidden while a subscription is active.
	/// </summary>
	public void RefreshStore()
	{
		btnStore.gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
		btnBuyAds.gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			MainAppUtil.Instance.ShowAlert(AlertController.AlertType.QuitGame);
		}

		// A swipe counts only on release. The content must be at least 100 units inside the range
		// between the first and last pages, and it must have moved at least 100 units from the
		// press position. Moving right goes back one page and moving left goes forward one page.
		if (Input.GetMouseButtonDown(0) && canScrollPage)
		{
			lastContentX = content.gameObject.GetComponent<RectTransform>().localPosition.x;
		}
		else if (Input.GetMouseButtonUp(0) && canScrollPage)
		{
			float nowContentX = content.localPosition.x;
			if (nowContentX <= pagePosX[0] - 100 && nowContentX >= pagePosX[pageSum - 1]+100)
			{
				if (nowContentX >= lastContentX + 100)
				{
					if (pageIndex > 0)
					{
						pageIndex--;
						content.DOLocalMoveX(pagePosX[pageIndex], 0.2f);
						AnalyticsManager.SendEvent("map_impression", new Dictionary<string, string>{
							{"map_menu", "map"+(pageIndex+1)}
						});
					}
				}
				else if (nowContentX <= lastContentX - 100)
				{
					if (pageIndex < pageSum - 1)
					{
						pageIndex++;
						content.DOLocalMoveX(pagePosX[pageIndex], 0.2f);
						AnalyticsManager.SendEvent("map_impression", new Dictionary<string, string>{
							{"map_menu", "map"+(pageIndex+1)}
						});
					}
				}
			}
			// Wraps around the map. Dragging page 0 past x -300 jumps to the last page. On the
			// last page, dragging past the midpoint between pagePosX[5] and the x where the scaled
			// content's width ends at the panel's width jumps to page 0.
			if (pageIndex == 0 && content.localPosition.x > -300)
			{
				pageIndex = pageSum - 1;
				content.SetLocalPosX(pagePosX[pageIndex]);
				AnalyticsManager.SendEvent("map_impression", new Dictionary<string, string>{
					{"map_menu", "map"+(pageIndex+1)}
				});
			}
			else if (pageIndex == pageSum - 1)
			{
				var otherAddPosX = transform.
					GetComponent<RectTransform>().sizeDelta.x - content.GetComponent<RectTransform>().sizeDelta.x * content.localScale.x;
				if (content.localPosition.x <= (pagePosX[5]+otherAddPosX) / 2)
				{
					pageIndex = 0;
					content.SetLocalPosX(pagePosX[pageIndex]);
					AnalyticsManager.SendEvent("map_impression", new Dictionary<string, string>{
						{"map_menu", "map"+(pageIndex+1)}
					});
				}
			}
			
		}
		// Every 0.3 s one icon on the current page stretches to 1.2 in height and back, if its
		// room is open. Taking the index modulo the page length first keeps it in range after the
		// page changes; for example, page 4 cycles through indices 36 to 43.
		if (canRoomScale)
		{
			detalTime += Time.deltaTime;
			if (detalTime > 0.3f)
			{
				detalTime = 0f;
				roomScaleIndex = roomScaleIndex % roomScaleLength[pageIndex];
				int oo = roomScaleOrder[roomScaleIndex + roomScaleBegin[pageIndex]]-1;
				if (MainAppUtil.Instance.detailConfig.appList[oo].isOpen)
				{
					roomlist[oo].Find("icon").DOScaleY(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);
				}
				roomScaleIndex = (roomScaleIndex + 1) % roomScaleLength[pageIndex];
			}
		}
	}
}

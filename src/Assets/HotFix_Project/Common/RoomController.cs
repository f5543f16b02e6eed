/*
 * Runs a room scene. Awake shows a loading mask and restores each item's saved visibility, parent,
 * position, scale and rotation in a coroutine. That coroutine retries items whose saved parent is
 * not found yet and then refreshes the attach areas. Next it seats characters, refreshes drag
 * areas and water, and retries the failures once more before removing the mask. Start runs the
 * overridable PreInitialize, Initialize and AfterInitialize steps in order. Model-loaded events
 * from UIController position a character's parts by age before OnModelLoaded is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MAINAPP;
using MAINAPP.ElsaDex.Level22.Scripts;
using MainApp.Script.Drag2D;
using UnityEngine;
using Spine.Unity;
using SQLiteExtension;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace HotFix.Common
{
    /// <summary>
    /// Awake reads UIController from the same object to receive model-loaded events.
    /// </summary>
    [RequireComponent(typeof(UIController))]
    public class RoomController : MonoBehaviour
    {
        /// <summary>
        /// Set only in Awake, so Instance is null before the first room runs Awake.
        /// </summary>
        private static RoomController _instance;
        public static RoomController Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// While raycastTarget is on, the mask blocks input to the room; see PreInitialize and
        /// ToggleInteractive.
        /// </summary>
        [SerializeField] private  Image _mask;
        /// <summary>
        /// Forms the "Level&lt;id&gt;" section and key prefix used to read saved item state.
        /// </summary>
        [SerializeField] private int _roomID;

        [SerializeField] private InputManager _inputManager;

        /// <summary>
        /// Raised at the end of HandleOnOnModelLoaded, after the character's parts are positioned.
        /// </summary>
        public event Action<CharacterController> OnModelLoaded;

        public int RoomID => _roomID;

        private UIController _uiController;

        private const string _loadingMaskPath = "LoadingMask";

        private GameObject _loadingMask;

        private void Awake()
        {
            // The mask is created before the singleton check, so a duplicate must destroy it as
            // well as itself.
            _loadingMask = Instantiate(Resources.Load<GameObject>(_loadingMaskPath));
            Application.targetFrameRate = 60;

            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                Destroy(gameObject);
                Destroy(_loadingMask);
                return;
            }

            // Save data is loaded before items are recorded or restored.
            RoomSaveManager.Instance.TryGetCurrentRoomSaveData();

            var dragItem2Ds = FindObjectsOfType<DragItem2D>();

            // Every non-character item is passed to the save manager's record call before any
            // saved state is applied.
            RecordAllDragItem2D(dragItem2Ds);
            //Set items tranform in coroutine to handle many shit
            StartCoroutine(ApplyItemsTransform(dragItem2Ds, (failedList) =>
            {
                // Runs after the first restore pass, because seating depends on where each
                // character ended up.
                CheckCharacterSit();
                // From here on, model reloads refresh the character's own attach areas themselves.
                _applyItemsTransformDone = true;

                RefreshAllDragArea2D();
                RefreshAllWaterItem();
                // The second pass retries only items still failing; the mask goes away when it
                // ends, whatever is left.
                StartCoroutine(ApplyItemsTransform(failedList.ToArray(), (list) =>
                {
                    Destroy(_loadingMask);
                }));
            }));

            _uiController = GetComponent<UIController>();
            _uiController.OnModelLoaded += HandleOnOnModelLoaded;
        }

        private void RefreshAllWaterItem()
        {
            var list = FindObjectsOfType<WaterItem>(true);
            foreach (var waterItem in list)
            {
                waterItem.InitWaterWave();
            }
        }

        private void RefreshAllDragArea2D()
        {
            var list = FindObjectsOfType<DragArea2D>(true);
            foreach (var dragArea2D in list)
            {
                dragArea2D.Refresh();
            }
        }

        private void CheckCharacterSit()
        {
            var characters = FindObjectsOfType<CharacterController>();
            for (int i = 0; i < characters.Length; i++)
            {
                // Every CharacterController needs a DragItem2D on the same object, or this line
                // throws.
                var attachItem2D = characters[i].GetComponent<DragItem2D>().AttachItem;
                if (attachItem2D != null)
                {
                    if (attachItem2D.AttachedArea != null)
                    {
                        if (attachItem2D.AttachedArea.IsItemAttached(attachItem2D))
                        {
                            // A character sits only if it is attached to an area that accepts the
                            // SittableFurniture layer.
                            if (attachItem2D.AttachedArea.HasTargetLayer(Layer.SittableFurniture))
                            {
                                characters[i].SitDown();
                            }
                        }
                    }
                }
            }
        }

        private void RecordAllDragItem2D(DragItem2D[] dragItem2Ds)
        {
            for (int i = 0; i < dragItem2Ds.Length; i++)
            {
                if (dragItem2Ds[i].GetComponent<CharacterController>() != null)
                {
                    continue;
                }

                DragItem2D dragItem = dragItem2Ds[i];
                RoomSaveManager.Instance.TryRecordGameObjectTransform(dragItem.transform);
            }
        }

        IEnumerator ApplyItemsTransform(DragItem2D[] dragItem2Ds, Action<List<DragItem2D>> callback)
        {
            // First pass: items whose saved parent can't be found yet are kept for retrying.
            var failedList = new List<DragItem2D>();
            for (int i = 0; i < dragItem2Ds.Length; i++)
            {
                if (!ApplyItemTransform(dragItem2Ds[i].transform))
                {
                    failedList.Add(dragItem2Ds[i]);
                }
            }

            // Retries once a frame until about 0.2 s of frame time has passed or nothing fails, so
            // about 12 to 13 passes at 60 fps. The loop goes backwards so RemoveAt does not skip
            // entries.
            for (float timer = 0; failedList.Count > 0 && timer < 0.2f; timer += Time.deltaTime)
            {
                for (int i = failedList.Count - 1; i >= 0; i--)
                {
                    if (ApplyItemTransform(failedList[i].transform))
                    {
                        failedList.RemoveAt(i);
                    }
                }
                yield return null;
            }

            // Items that still fail are handed on to the callback after the attach-area refresh.
            yield return DelayToRefreshAllAttachArea2D(failedList, callback);
        }

        IEnumerator DelayToRefreshAllAttachArea2D(List<DragItem2D> failedList, Action<List<DragItem2D>> callback)
        {
            // Waits one second of scaled time, then refreshes every attach area, inactive ones
            // included.
            yield return new WaitForSeconds(1);

            var areaArray = FindObjectsOfType<AttachArea2D>(true);
            for (int i = 0; i < areaArray.Length; i++)
            {
                areaArray[i].Refresh();
            }

            callback?.Invoke(failedList);
        }

        bool ApplyItemTransform(Transform item)
        {
            // Visibility is read from the "_click" value and defaults to shown.
            if (SQLite.Instance.GetValue(string.Format("Level{0}", _roomID), item.name + "_click", true))
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }

            // Only items with a saved "_drag" flag have a saved placement; the rest count as done.
            if (!SQLite.Instance.GetValue(string.Format("Level{0}", _roomID), item.name + "_drag", false))
            {
                return true;
            }

            var objectPath = PlayerPrefs.GetString(string.Format("Level{0}_{1}_path", _roomID, item.name), "");
            // GameObject.Find only finds active objects, so a parent that is inactive or not built
            // yet makes this fail until a retry finds it.
            var parentObject = GameObject.Find(objectPath);
            if (parentObject == null)
            {
                Debug.Log("Can't find parent object : " + PlayerPrefs.GetString(string.Format("Level{0}_{1}_path", _roomID, item.name), "") + " for " + item.name);
                return false;
            }
            else
            {
                Debug.Log("Find parent object : " + PlayerPrefs.GetString(string.Format("Level{0}_{1}_path", _roomID, item.name), "") + " for " + item.name);
            }


            item.SetParent(parentObject.transform);
            // Missing values fall back to sibling 0, position 0,0, scale 1 and angle 0; z is
            // always reset to 0.
            item.SetSiblingIndex(PlayerPrefs.GetInt(string.Format("Level{0}_{1}_siblingIndex", _roomID, item.name), 0));

            float x = PlayerPrefs.GetFloat(string.Format("Level{0}_{1}_lposx", _roomID, item.name), 0);
            float y = PlayerPrefs.GetFloat(string.Format("Level{0}_{1}_lposy", _roomID, item.name), 0);
            item.localPosition = new Vector3(x, y, 0);

            item.localScale = Vector3.one * PlayerPrefs.GetFloat(string.Format("Level{0}_{1}_scale", _roomID, item.name), 1);

            item.localEulerAngles = new Vector3(0, 0, PlayerPrefs.GetFloat(string.Format("Level{0}_{1}_angle", _roomID, item.name), 0));

            return true;
        }

        /// <summary>
        /// Acts only when the object has both CharacterController and DragToolPlayer. The children
        /// Anim, Anim/effect, body, Head and particle_eat must exist, or a Find call here throws.
        /// </summary>
        private void HandleOnOnModelLoaded(Transform obj)
        {
            var spine = obj.GetComponent<CharacterController>();
            var spine2 = obj.GetComponent<DragToolPlayer>();
            if (spine != null && spine2 != null)
            {
                obj.Find("Anim").gameObject.AddComponent<RectTransformScallerIgnore>();
                spine.transform.Find("Anim/effect").gameObject.AddComponent<RectTransformScallerIgnore>();

                var g = obj.Find("Anim").GetComponent<SkeletonGraphic>();
                if (g != null)
                {
                    g.MatchRectTransformWithBounds();
                }

                spine.SpineManager = spine2.modelSpine;

                // xLocal is the negated body x, so adding it moves body x to 0. y rises by 170, or
                // 270 for "baby". A body at (25, -10) ends at (0, 160), or at (0, 260) for a baby.
                float xLocal = -obj.Find("body").GetComponent<RectTransform>().anchoredPosition.x;
                float yLocal = 170;
                if (spine.SpineManager.age == "baby")
                {
                    yLocal = yLocal + 100;
                }
                var anchoredPosition = obj.Find("body").GetComponent<RectTransform>().anchoredPosition;
                obj.Find("body").GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x + xLocal, anchoredPosition.y + yLocal);

                // For "kid" the offset above is replaced by a fixed position.
                if (spine.SpineManager.age == "kid")
                {
                    obj.Find("body").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -72);
                }

                obj.Find("body").gameObject.SetActive(true);

                // Any age other than "adult" and "kid" gets the last branch's head and particle
                // positions.
                if (spine.SpineManager.age == "adult")
                {
                    obj.Find("Head").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 32);
                }
                else if (spine.SpineManager.age == "kid")
                {
                    obj.Find("Head").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -19);
                    obj.Find("particle_eat").transform.localPosition = new Vector3(103, 187);
                }
                else
                {
                    obj.Find("Head").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -43.8f);
                    obj.Find("particle_eat").transform.localPosition = new Vector3(131.5f, 127.5f);
                }

                obj.Find("Head").gameObject.SetActive(true);

                spine.ResetRectTransform();

                var group = obj.Find("Anim").gameObject.AddComponent<CanvasGroup>();

                spine.SetCanvasGroup(group);

                // This rotation key is the bare object name plus "_angle", without the Level
                // prefix used in ApplyItemTransform.
                if (PlayerPrefs.HasKey(spine.transform.name + "_angle"))
                {
                    spine.transform.localEulerAngles = new Vector3(0, 0, PlayerPrefs.GetFloat(spine.transform.name + "_angle"));
                }

                // Before the first restore pass finishes, the Awake coroutine refreshes attach
                // areas, so only later reloads refresh them here.
                if (_applyItemsTransformDone)
                {
                    //如果换衣服，需要刷新角色本身坐下相关配置
                    AttachArea2D[] areaArray = spine.GetComponentsInChildren<AttachArea2D>();
                    for (int i = 0; i < areaArray.Length; i++)
                    {
                        areaArray[i].Refresh();
                    }
                }
                
                spine.GetComponent<DragItem2D>().AutoFitColliderOffsetX();
                OnModelLoaded?.Invoke(spine);
            }
        }

        /// <summary>
        /// Blocks input while the room sets up; a later ToggleInteractive(true) turns it back on.
        /// </summary>
        public virtual IEnumerator PreInitialize()
        {
            if (_mask != null)
            {
                _mask.raycastTarget = true;
            }

            yield break;
        }

        /// <summary>
        /// Input is allowed when the mask stops catching raycasts, hence the inverted flag.
        /// </summary>
        public void ToggleInteractive(bool isInteractive)
        {
            if (_mask != null)
            {
                _mask.raycastTarget = !isInteractive;
            }
        }

        public virtual IEnumerator Initialize()
        {
            yield break;
        }

        /// <summary>
        /// An override that skips this base method also skips CloseLoading.
        /// </summary>
        public virtual IEnumerator AfterInitialize()
        {
            CloseLoading();
            yield break;
        }

        // Use this for initialization
        private IEnumerator Start()
        {
            // Each step waits for the previous one's coroutine to finish before starting.
            yield return PreInitialize();
            
            yield return Initialize();

            yield return AfterInitialize();
        }

        // 关闭 loading
        void CloseLoading()
        {
            if (GameObject.Find("[LoadingPage]"))
            {
                if (GameObject.Find("[Alert]"))
                {
                }
            }
        }

        /// <summary>
        /// Set in the Awake restore callback and read by HandleOnOnModelLoaded.
        /// </summary>
        private bool _applyItemsTransformDone = false;
    }
}

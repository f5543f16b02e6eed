/*
 * A draggable hat sample whose hat index and room ID persist in PlayerPrefs. The key is built from
 * a fixed prefix, the inspector room ID and the GameObject name. Start loads or creates that
 * record, loads the front and back sprites from the room's asset bundle, and only then enables
 * dragging. When the sample is attached to an area holding a CharacterItemHolder, it puts its hat
 * on the character's spine, detaches, and falls. It then either adopts the values stored under the
 * character's name plus "_0", read before the swap, or deletes its record and destroys itself.
 */
using System.Collections;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class HatSample : MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private Image _hat_0;

        [SerializeField]
        private Image _hat_1;

        [SerializeField]
        private int _hatIndex;

        [SerializeField]
        private int _roomID;

        [SerializeField]
        private DragItem2D _dragItem2D;
        
        /// <summary>
        /// ForwardHat and BackwardHat expose the images filled from the "&lt;index&gt;.png" and
        /// "&lt;index&gt;_1.png" sprites respectively.
        /// </summary>
        public Image ForwardHat => _hat_0;

        public Image BackwardHat => _hat_1;
        
        private const string HatSaveDataKey = "VeilSaveData";

        /// <summary>
        /// Holds the inspector room ID captured at Start and names the PlayerPrefs key, while
        /// _roomID can change after Load or a swap. The key therefore stays fixed, so Save, Load
        /// and DeleteData always address the same record.
        /// </summary>
        private int _saveRoomID;

        /// <summary>
        /// Written to and read from the PlayerPrefs string through JsonUtility.
        /// </summary>
        [System.Serializable]
        public struct HatSaveData
        {
            public int HatIndex;
            public int RoomID;
        }
        
        private void Start()
        {
            // Dragging stays off until both sprite loads complete, so the sample cannot be dragged
            // before its images are set.
            _dragItem2D.Drag.enabled = false;
            _saveRoomID = _roomID;
            // An existing record overrides the inspector index and room. Otherwise the inspector
            // values are written as the first record.
            if (PlayerPrefs.HasKey($"{HatSaveDataKey}_{_roomID}_{gameObject.name}"))
            {
                Load();
            }
            else
            {
                Save();
            }

            StartCoroutine(LoadHatFromAssetBundle(() =>
            {
                _dragItem2D.Drag.enabled = true;
            }));
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void Save()
        {
            // Example: room 42 and object "Hat_3" give the key "VeilSaveData_42_Hat_3".
            PlayerPrefs.SetString($"{HatSaveDataKey}_{_saveRoomID}_{gameObject.name}", JsonUtility.ToJson(new HatSaveData()
            {
                HatIndex = _hatIndex,
                RoomID = _roomID
            }));
        }
        
        private void Load()
        {
            HatSaveData saveData =
                JsonUtility.FromJson<HatSaveData>(PlayerPrefs.GetString($"{HatSaveDataKey}_{_saveRoomID}_{gameObject.name}"));
            _hatIndex = saveData.HatIndex;
            _roomID = saveData.RoomID;
        }

        private void DeleteData()
        {
            PlayerPrefs.DeleteKey($"{HatSaveDataKey}_{_saveRoomID}_{gameObject.name}");
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D arg2, AttachArea2D attachArea2D)
        {
            CharacterItemHolder holder = attachArea2D.GetComponent<CharacterItemHolder>();
            if (holder != null)
            {
                // The character's current slot entry is read before ChangeSlot runs. A missing key
                // returns the null default passed here.
                string slotItemId = PlayerPrefs.GetString($"{holder.CharacterController.gameObject.name}_0", null);
                
                holder.CharacterController.SpineManager.ChangeSlot("hat", _hatIndex, true, _roomID);
                // Firing the exit interaction and removing the area from AttachedAreas undo the
                // attach, so the area no longer holds this item. The item is then moved back under
                // the drag parent and falls.
                attachArea2D.DoItemExitInteract(_dragItem2D.AttachItem);
                if (_dragItem2D.AttachItem.AttachedAreas.Contains(attachArea2D))
                {
                    _dragItem2D.AttachItem.AttachedAreas.Remove(attachArea2D);
                }
                _dragItem2D.transform.SetParent(_dragItem2D.Drag.dragingParentNode);
                _dragItem2D.TriggerFallDownEffect();
                // With no stored slot entry there is nothing to take over, so the record is
                // deleted and the object destroyed.
                if (slotItemId == null)
                {
                    DeleteData();
                    Destroy(gameObject);
                }
                else
                {
                    // Example: "veil-3-42" splits into three parts, so the sample becomes hat 3 of
                    // room 42, saves that and reloads its sprites. Any other shape, such as
                    // "hat-3-42" or "veil-3", deletes the record and destroys the object.
                    // int.Parse throws if either number part is not an integer.
                    string[] slotInfo = slotItemId.Split('-');
                    if (slotInfo.Length == 3 && slotInfo[0] == "veil")
                    {
                        _hatIndex = int.Parse(slotInfo[1]);
                        _roomID = int.Parse(slotInfo[2]);
                        Save();
                        StartCoroutine(LoadHatFromAssetBundle());
                    }
                    else
                    {
                        DeleteData();
                        Destroy(gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Waits on two flags that the completion handlers of the two async sprite loads set, so
        /// the callback runs only after both have finished.
        /// </summary>
        IEnumerator LoadHatFromAssetBundle(System.Action callback = null)
        {
            bool operationCompleted = false;
            bool operationCompleted1 = false;
            AssetBundleManager.Instance.LoadAsset(
                $"level{_roomID}/level{_roomID}_person_texture.unity3d",
                assetBundle =>
                {
                    // The bundle is "level<room>/level<room>_person_texture.unity3d". The hat
                    // folder is tried first, with the veil folder as fallback when the bundle
                    // lacks that path. The back sprite below follows the same rule.
                    string texturePath = $"Assets/ElsaDex/Level{_roomID}/Texture/CreatePerson/hat/{_hatIndex.ToString()}.png";
                    if (!assetBundle.Contains(texturePath))
                    {
                        texturePath = $"Assets/ElsaDex/Level{_roomID}/Texture/CreatePerson/veil/{_hatIndex.ToString()}.png";
                    }
                    var operation =
                        assetBundle.LoadAssetAsync<Sprite>(texturePath);
                    operation.completed += (operationHandle) =>
                    {
                        // A null asset hides the image. A non-null asset that is not a Sprite
                        // leaves the image unchanged. The flag is set in every case.
                        if (operation.asset != null)
                        {
                            var asset = operation.asset as Sprite;
                            if (asset != null)
                            {
                                _hat_0.gameObject.SetActive(true);
                                _hat_0.sprite = asset;
                            }
                        }
                        else
                        {
                            _hat_0.gameObject.SetActive(false);
                        }

                        operationCompleted = true;
                    };
                    
                    string texturePath1 = $"Assets/ElsaDex/Level{_roomID}/Texture/CreatePerson/hat/{_hatIndex.ToString()}_1.png";
                    if (!assetBundle.Contains(texturePath1))
                    {
                        texturePath1 = $"Assets/ElsaDex/Level{_roomID}/Texture/CreatePerson/veil/{_hatIndex.ToString()}_1.png";
                    }
                    var operation1 =
                        assetBundle.LoadAssetAsync<Sprite>(texturePath1);
                    operation1.completed += (operationHandle) =>
                    {
                        if (operation1.asset != null)
                        {
                            var asset = operation1.asset as Sprite;
                            if (asset != null)
                            {
                                _hat_1.gameObject.SetActive(true);
                                _hat_1.sprite = asset;
                            }
                        }
                        else
                        {
                            _hat_1.gameObject.SetActive(false);
                        }

                        operationCompleted1 = true;
                    };
                });
            yield return new WaitUntil(() => operationCompleted && operationCompleted1);
            callback?.Invoke();
        }
    }
}

/*
 * A draggable veil sample whose look comes from a veil index and room ID kept in PlayerPrefs.
 * Start restores those values, or on the first run saves the serialized ones. It then loads the
 * front and back sprites from the room's asset bundle, and only after that enables dragging and
 * applies the size for that index. Dropping the sample on a character holder puts this veil on the
 * character. The sample then either becomes the veil found in the character's saved entry or is
 * destroyed.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level20.Scripts
{
    public class VeilSample : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Image _veil_0;
        [SerializeField] private Image _veil_1;
        [SerializeField] private int _veilIndex;
        [SerializeField] private int _roomID;

        [SerializeField] private DragItem2D _dragItem2D;

        /// <summary>
        /// Per-index overrides for size and drag offset. An index with no entry falls back to the
        /// _original fields.
        /// </summary>
        [FormerlySerializedAs("_customHeightData")]
        [SerializeField] private CustomSizeData[] _customSizeData;

        [SerializeField] private Vector2 _originalSize;

        [SerializeField] private float _originalColliderYOffset;

        [SerializeField] private Vector2 _originalDragOffset;

        private const string VeilSaveDataKey = "VeilSaveData";

        private string _saveKey;

        public Image ForwardVeil => _veil_0;
        public Image BackwardVeil => _veil_1;

        [System.Serializable]
        public struct CustomSizeData
        {
            public int ID;
            public Vector2 Size;
            public Vector2 DragOffset;
        }

        [System.Serializable]
        public struct VeilSaveData
        {
            public int VeilIndex;
            public int RoomID;
        }

        private void Start()
        {
            // Dragging stays off until both sprites are loaded and the size for the index is
            // applied in the callback below.
            _dragItem2D.Drag.enabled = false;
            // The key is built from the room and object name, so room 20 and object Veil_A give
            // VeilSaveData_20_Veil_A. Two samples with the same name in one room share one entry.
            _saveKey = $"{VeilSaveDataKey}_{_roomID}_{gameObject.name}";
            if (PlayerPrefs.HasKey(_saveKey))
            {
                Load();
            }
            else
            {
                Save();
            }

            StartCoroutine(LoadVeilFromAssetBundle(() =>
            {
                _dragItem2D.Drag.enabled = true;
                SetCustomSize();
            }));

            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void Save()
        {
            // The format is index-room, so veil 3 of room 20 is stored as 3-20. Load splits on '-'
            // and expects exactly two parts.
            PlayerPrefs.SetString(_saveKey, $"{_veilIndex}-{_roomID}");
        }

        private void Load()
        {
            var data = PlayerPrefs.GetString(_saveKey).Split('-');
            if (data.Length == 2)
            {
                _veilIndex = int.Parse(data[0]);
                _roomID = int.Parse(data[1]);
            }
            else
            {
                // Any other shape deletes the entry and keeps the serialized values for this run.
                // Nothing is written back until Save runs again.
                DeleteData();
            }
        }

        private void DeleteData()
        {
            PlayerPrefs.DeleteKey(_saveKey);
        }

        private void SetCustomSize()
        {
            var colider = _dragItem2D.GetComponent<BoxCollider2D>();
            // 根據 _veilIndex 設置 height
            foreach (var data in _customSizeData)
            {
                if (data.ID == _veilIndex)
                {
                    _dragItem2D.RectTransform.sizeDelta = data.Size;
                    // The first entry whose ID equals the index wins and returns early.
                    // Custom-sized veils set the collider's Y offset to 0, and only the fallback
                    // restores the stored offset.
                    colider.offset = new Vector2(colider.offset.x, 0);
                    _dragItem2D.Drag.dragOffset = data.DragOffset;
                    return;
                }
            }

            // 如果 _customSizeData 中没有匹配的值，使用原始 height
            _dragItem2D.RectTransform.sizeDelta = _originalSize;
            colider.offset = new Vector2(colider.offset.x, _originalColliderYOffset);
            _dragItem2D.Drag.dragOffset = _originalDragOffset;
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D arg2, AttachArea2D attachArea2D)
        {
            var characterItemHolder = attachArea2D.GetComponent<CharacterItemHolder>();
            if (characterItemHolder != null)
            {
                // The entry is read before ChangeSlot runs, and the null default marks a character
                // with no saved entry. A value such as veil-5-20 turns this sample into veil 5 of
                // room 20.
                var attachData = PlayerPrefs.GetString(
                    $"{characterItemHolder.CharacterController.gameObject.name}_0", null);
                characterItemHolder.CharacterController.SpineManager.ChangeSlot(
                    "veil",
                    _veilIndex,
                    true,
                    _roomID);
                // The sample is detached from the holder area in two ways: through its exit
                // interaction and by removing the area from its attached list. It is then
                // reparented to the dragging node with the fall effect.
                attachArea2D.DoItemExitInteract(_dragItem2D.AttachItem);
                if (_dragItem2D.AttachItem.AttachedAreas.Contains(attachArea2D))
                {
                    _dragItem2D.AttachItem.AttachedAreas.Remove(attachArea2D);
                }

                _dragItem2D.transform.SetParent(_dragItem2D.Drag.dragingParentNode);
                _dragItem2D.TriggerFallDownEffect(false);
                if (attachData == null)
                {
                    // With no entry for the character, the sample's saved data and transform
                    // record are deleted along with the object.
                    DeleteData();
                    RoomSaveManager.Instance.DeleteObjectTransformData(transform);
                    Destroy(gameObject);
                }
                else
                {
                    var data = attachData.Split('-');
                    if (data.Length == 3)
                    {
                        if (data[0] == "veil")
                        {
                            _veilIndex = int.Parse(data[1]);
                            _roomID = int.Parse(data[2]);
                            Save();

                            StartCoroutine(LoadVeilFromAssetBundle(() => { SetCustomSize(); }));
                        }
                        else
                        {
                            // Entries for another slot, or entries with the wrong number of parts,
                            // are handled like a missing entry.
                            DeleteData();
                            RoomSaveManager.Instance.DeleteObjectTransformData(transform);
                            Destroy(gameObject);
                        }
                    }
                    else
                    {
                        DeleteData();
                        RoomSaveManager.Instance.DeleteObjectTransformData(transform);
                        Destroy(gameObject);
                    }
                }
            }
        }

        private System.Collections.IEnumerator LoadVeilFromAssetBundle(System.Action callback)
        {
            // One flag per sprite request. The coroutine resumes only after both completed
            // handlers have run, whether or not the assets were found.
            bool operationCompleted = false;
            bool operationCompleted1 = false;

            AssetBundleManager.Instance.LoadAsset($"level{_roomID}/level{_roomID}_person_texture.unity3d",
                (assetBundle) =>
                {
                    // For room 20 and index 3, the bundle is
                    // level20/level20_person_texture.unity3d. The forward image uses veil/3.png
                    // and the backward one uses veil/3_1.png.
                    string totalPath =
                        $"Assets/ElsaDex/Level{_roomID}/Texture/CreatePerson/veil/{_veilIndex.ToString()}.png";
                    AssetBundleRequest operation = assetBundle.LoadAssetAsync<Sprite>(totalPath);
                    operation.completed += operationHandle =>
                    {
                        // A missing asset hides the image; an asset that is not a Sprite leaves
                        // the image unchanged.
                        if (operation.asset != null)
                        {
                            Sprite sprite = operation.asset as Sprite;
                            if (sprite != null)
                            {
                                _veil_0.gameObject.SetActive(true);
                                _veil_0.sprite = sprite;
                            }
                        }
                        else
                        {
                            _veil_0.gameObject.SetActive(false);
                        }

                        operationCompleted = true;
                    };

                    string totalPath1 =
                        $"Assets/ElsaDex/Level{_roomID}/Texture/CreatePerson/veil/{_veilIndex.ToString()}_1.png";
                    AssetBundleRequest operation1 = assetBundle.LoadAssetAsync<Sprite>(totalPath1);
                    operation1.completed += operationHandle =>
                    {
                        if (operation1.asset != null)
                        {
                            Sprite sprite = operation1.asset as Sprite;
                            if (sprite != null)
                            {
                                _veil_1.gameObject.SetActive(true);
                                _veil_1.sprite = sprite;
                            }
                        }
                        else
                        {
                            _veil_1.gameObject.SetActive(false);
                        }

                        operationCompleted1 = true;
                    };
                }, null);

            yield return new WaitUntil(() => operationCompleted && operationCompleted1);

            callback?.Invoke();
        }
    }
}

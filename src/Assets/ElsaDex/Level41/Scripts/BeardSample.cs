/*
 * A draggable beard sample that remembers which beard texture it shows and swaps beards with a
 * character. On start it reads or writes its beard index and room id in PlayerPrefs under a key
 * built from a fixed prefix, the room id and the object's name. It then loads the matching sprite
 * from an asset bundle and only then enables dragging. When dropped on a character holder it puts
 * its beard on the character and takes over the character's saved beard, or destroys itself if
 * there is none to take.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class BeardSample : MonoBehaviour
    {
        [SerializeField] private Image _beardImage;
        [SerializeField] private int _beardIndex;
        [SerializeField] private int _roomID;
        [SerializeField] private DragItem2D _dragItem2D;
        [Serializable]
        public struct BeardSaveData
        {
            public int BeardIndex;
            public int RoomID;
        }

        private const string BeardSaveDataKey = "BeardSaveData";
        /// <summary>
        /// Room id captured at Start and used in every save and delete key, so the key stays the
        /// same after _roomID is replaced by a loaded or swapped value.
        /// </summary>
        private int _saveRoomID;
        
        private void Start()
        {
            _saveRoomID = _roomID;
            // Dragging stays off until the first sprite load completes.
            _dragItem2D.Drag.enabled = false;
            if (PlayerPrefs.HasKey(string.Format("{0}_{1}_{2}",BeardSaveDataKey,_roomID,gameObject.name)))
            {
                Load();
            }
            else
            {
                Save();
            }

            StartCoroutine(LoadBeardFromAssetBundle(() =>
            {
                _dragItem2D.Drag.enabled = true;
            }));
            
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }
        
        private void Save()
        {
            // Stored as "index-room", e.g. "2-41"; Load splits on '-' and accepts exactly two
            // parts.
            string saveData = $"{_beardIndex}-{_roomID}";
            PlayerPrefs.SetString(string.Format("{0}_{1}_{2}",BeardSaveDataKey,_saveRoomID,gameObject.name), saveData);
            Debug.Log($"save beard data:{saveData} , key:{BeardSaveDataKey}_{_saveRoomID}_{gameObject.name}");
        }

        private void Load()
        {
            string saveData = PlayerPrefs.GetString(string.Format("{0}_{1}_{2}",BeardSaveDataKey,_roomID,gameObject.name));
            string[] data = saveData.Split('-');
            // A value with any other part count, such as "2-41-1", removes the entry and keeps the
            // serialized values.
            if (data.Length != 2)
            {
                DeleteData();
                Debug.LogError("data error:" + saveData);
                return;
            }
            try
            {
                // Both parts are parsed before either field is set, so a non-numeric part leaves
                // both fields unchanged and removes the entry.
                var loadData = new BeardSaveData {BeardIndex = int.Parse(data[0]), RoomID = int.Parse(data[1])};
                _beardIndex = loadData.BeardIndex;
                _roomID = loadData.RoomID;
            }
            catch (Exception e)
            {
                Debug.LogError("parse error:"+e.Message+",save data:"+saveData);
                DeleteData();
            }
        }

        private void DeleteData()
        {
            PlayerPrefs.DeleteKey(string.Format("{0}_{1}_{2}",BeardSaveDataKey,_saveRoomID,gameObject.name));
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D item, AttachArea2D area)
        {
            var characterItemHolder = area.GetComponent<CharacterItemHolder>();
            if (characterItemHolder != null)
            {
                // Read before ChangeSlot runs, so it holds the character's entry as stored at that
                // moment. The key is the character object's name plus a fixed suffix, and null
                // comes back when no entry exists.
                string savedBeard = PlayerPrefs.GetString(characterItemHolder.CharacterController.gameObject.name+"_45", null);
                characterItemHolder.CharacterController.SpineManager.ChangeSlot("beard",_beardIndex,true,_roomID);
                // Detaching from the area and dropping it from the attached-area list means the
                // sample is no longer tracked as attached to the character's holder.
                area.DoItemExitInteract(_dragItem2D.AttachItem);
                if (_dragItem2D.AttachItem.AttachedAreas.Contains(area))
                {
                    _dragItem2D.AttachItem.AttachedAreas.Remove(area);
                }
                _dragItem2D.transform.SetParent(_dragItem2D.Drag.dragingParentNode);
                _dragItem2D.TriggerFallDownEffect(false);
                // The saved value is expected as "beard-index-room". For example, "beard-5-41"
                // turns this sample into beard 5 of room 41. "beard-0-0", another prefix, another
                // part count, or no entry at all deletes this sample's entry and destroys it.
                if (savedBeard != null)
                {
                    string[] data = savedBeard.Split('-');
                    if (data.Length == 3)
                    {
                        if (data[0]=="beard")
                        {
                            int beardIndex = int.Parse(data[1]);
                            int roomID = int.Parse(data[2]);
                            if (beardIndex==0 && roomID == 0)
                            {
                                //unequip beard return to nothing item
                                DeleteData();
                                Destroy(gameObject);
                                return;
                            }
                            // Taking over the character's old beard makes the drop a swap. Save
                            // writes it under the unchanged key, and the sprite is reloaded for
                            // the new index and room.
                            _beardIndex = beardIndex;
                            _roomID = roomID;
                            Save();
                            StartCoroutine(LoadBeardFromAssetBundle());
                        }
                        else
                        {
                            DeleteData();
                            Destroy(gameObject);
                        }
                    }
                    else
                    {
                        DeleteData();
                        Destroy(gameObject);
                    }
                }
                else
                {
                    DeleteData();
                    Destroy(gameObject);
                }
            }
        }

        private IEnumerator LoadBeardFromAssetBundle(Action callback = null)
        {
            bool operationCompleted = false;
            // Room 41 with index 5 loads bundle "level41/level41_person_texture.unity3d" and asset
            // "Assets/ElsaDex/Level41/Texture/CreatePerson/beard/5.png".
            AssetBundleManager.Instance.LoadAsset(string.Format("level{0}/level{1}_person_texture.unity3d",_roomID,_roomID), (assetBundle) =>
            {
                var beardPath = string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/beard/{1}.png", _roomID, _beardIndex.ToString());
                var operation = assetBundle.LoadAssetAsync<Sprite>(beardPath);
                operation.completed += (operationHandle) =>
                {
                    // A null asset hides the image, while a non-null asset that is not a Sprite
                    // leaves the image as it was. Either way the flag is set.
                    if (operation.asset != null)
                    {
                        var sprite = operation.asset as Sprite;
                        if (sprite != null)
                        {
                            _beardImage.gameObject.SetActive(true);
                            _beardImage.sprite = sprite;
                        }
                    }
                    else
                    {
                        _beardImage.gameObject.SetActive(false);
                    }

                    operationCompleted = true;
                };
            });
            // The callback runs only after the sprite request's completion handler has set the
            // flag.
            yield return new WaitUntil(() => operationCompleted == true);
            callback?.Invoke();
        }
    }
}

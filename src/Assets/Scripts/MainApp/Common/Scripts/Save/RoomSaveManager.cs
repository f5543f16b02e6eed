/*
 * Keeps per-room save records as a lazily created singleton. The records are a RoomsSaveData list
 * held as one JSON string in PlayerPrefs under "RoomsSaveData", and the current room's entry is
 * chosen by RoomController.Instance.RoomID. Transforms of single objects go elsewhere: PlayerPrefs
 * keys shaped like Level{RoomID}_{name}_{field}, plus click and drag flags in SQLite tables named
 * Level{RoomID}. TryGetCurrentRoomSaveData loads both caches on first use and keeps the resolved
 * entry until DeleteCurrentRoomSaveData clears it. Each change to the list rewrites the whole JSON
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using MAINAPP.ElsaDex.Level13.Common.Common;
using HotFix.Common;
using MainApp;
using MainApp.Script.Drag2D;
using Newtonsoft.Json;
using UnityEngine;
using SQLiteExtension;

namespace MAINAPP
{
    public class RoomSaveManager
    {
        /// <summary>
        /// Created on the first read of Instance; every later read returns the same object.
        /// </summary>
        private static RoomSaveManager _instance;

        public static RoomSaveManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RoomSaveManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Null until TryGetRoomsSaveData first runs; after that it holds the deserialized list for
        /// all rooms.
        /// </summary>
        private RoomsSaveData _roomsSaveData;

        /// <summary>
        /// This entry is also an element of _roomsSaveData.RoomSaveDataList, so changes made to it
        /// are written out by SaveRoomsSaveData.
        /// </summary>
        private RoomSaveData _currentRoomSaveData;

        public RoomSaveData CurrentRoomSaveData => _currentRoomSaveData;

        private const string RoomsSaveDataKey = "RoomsSaveData";

        public void DeleteCurrentRoomSaveData()
        {
            // Resolving the entry first means one exists to remove, even if it was only just
            // created; the next access then builds a fresh empty entry.
            TryGetCurrentRoomSaveData();
            _roomsSaveData.RoomSaveDataList.Remove(_currentRoomSaveData);
            SaveRoomsSaveData();
            _currentRoomSaveData = null;
        }

        public void DeleteObjectTransformData(Transform target)
        {
            // judgeFullPath is false, so a record with the same name counts even if its stored
            // path differs.
            if(IsTargetSaveDataExist(target,false))
            {
                // Find returns the first record with this name, so only one record is removed. The
                // keys below are the ones SaveGameObjectTransform writes; for example, room 3 and
                // an object "Cup" give "Level3_Cup_lposx".
                _currentRoomSaveData.GameObjectSaveDataList.Remove(_currentRoomSaveData.GameObjectSaveDataList.Find(data => data.Name == target.name));
                SQLite.Instance.Delete($"Level{RoomController.Instance.RoomID}",target.name+"_click");
                SQLite.Instance.Delete($"Level{RoomController.Instance.RoomID}",target.name+"_drag");
                PlayerPrefs.DeleteKey($"Level{RoomController.Instance.RoomID}_{target.name}_path");
                PlayerPrefs.DeleteKey($"Level{RoomController.Instance.RoomID}_{target.name}_lposx");
                PlayerPrefs.DeleteKey($"Level{RoomController.Instance.RoomID}_{target.name}_lposy");
                PlayerPrefs.DeleteKey($"Level{RoomController.Instance.RoomID}_{target.name}_scale");
                PlayerPrefs.DeleteKey($"Level{RoomController.Instance.RoomID}_{target.name}_angle");
                PlayerPrefs.DeleteKey($"Level{RoomController.Instance.RoomID}_{target.name}_siblingIndex");
                SaveRoomsSaveData();
            }
            
        }

        /// <summary>
        /// 记录cache仓库操作物体位置信息
        /// </summary>
        public void SaveGameObjectTransform(Transform target,bool includeChildDragItem2D = true,bool saveScale = false)
        { 
            Debug.Log("SaveGameObjectTransform : " + target.name);
            // In this branch the target itself is saved only if it has a DragItem2D.
            // GetComponentsInChildren includes the target and, by default, only active objects.
            // CharacterController.Save runs even when AllowSaveTransform is false.
            if (includeChildDragItem2D)
            {
                DragItem2D[] childs = target.GetComponentsInChildren<DragItem2D>();
                foreach (var obj in childs)
                {
                    if (obj.AllowSaveTransform)
                    {
                        // The recursive call passes saveScale false, so every object saved this
                        // way records a scale of 1.
                        SaveGameObjectTransform(obj.transform,false,false);
                    }

                    HotFix.Common.CharacterController characterController = obj.GetComponent<HotFix.Common.CharacterController>();
                    if (characterController != null)
                    {
                        characterController.Save();
                    }
                }
            }
            else
            {
                // _click stores whether the object is active, and _drag is always true, marking
                // the object as having a saved transform.
                SQLite.Instance.SetValue("Level" + RoomController.Instance.RoomID, target.name+"_click", target.gameObject.activeSelf);
                SQLite.Instance.SetValue("Level" + RoomController.Instance.RoomID, target.name+"_drag", true);
                // This key stores GetFullPath alone, while TryRecordGameObjectTransform stores
                // GetFullPath plus "/" and the name.
                PlayerPrefs.SetString("Level"+RoomController.Instance.RoomID+"_"+target.name+"_path",MainAppUtil.GetFullPath(target));
                PlayerPrefs.SetFloat("Level"+RoomController.Instance.RoomID+"_"+target.name+"_lposx",target.localPosition.x);
                PlayerPrefs.SetFloat("Level"+RoomController.Instance.RoomID+"_"+target.name+"_lposy",target.localPosition.y); 
                // Only localScale.x is stored, so a restored scale is uniform.
                if(saveScale)
                    PlayerPrefs.SetFloat("Level"+RoomController.Instance.RoomID+"_"+target.name+"_scale",target.localScale.x);
                else
                    PlayerPrefs.SetFloat("Level"+RoomController.Instance.RoomID+"_"+target.name+"_scale",1);
                
                // Only the z angle is kept, which is the only rotation a 2D object uses.
                PlayerPrefs.SetFloat("Level"+RoomController.Instance.RoomID+"_"+target.name+"_angle",target.localEulerAngles.z);
                PlayerPrefs.SetInt("Level"+RoomController.Instance.RoomID+"_"+target.name+"_siblingIndex",target.GetSiblingIndex());
            }
            
        }

        /// <summary>
        /// Adds a name and path record at most once per full path, so two objects with the same
        /// name at different paths get separate records.
        /// </summary>
        public void TryRecordGameObjectTransform(Transform target)
        {
            if(IsTargetSaveDataExist(target))
            {
                return;
            }

            GameObjectSaveData data = new GameObjectSaveData();
            data.Name = target.name;
            data.Path = MainAppUtil.GetFullPath(target) + "/" + target.name;
            _currentRoomSaveData.GameObjectSaveDataList.Add(data);

            SaveRoomsSaveData();
        }

        public void TryGetCurrentRoomSaveData()
        {
            if (_currentRoomSaveData == null)
            {
                TryGetRoomsSaveData();
                if (_roomsSaveData.RoomSaveDataList == null)
                {
                    _roomsSaveData.RoomSaveDataList = new List<RoomSaveData>();
                }
                // If no entry matches the room ID, an empty one is created and added to the list
                // in memory only; it is written out at the next SaveRoomsSaveData.
                _currentRoomSaveData = _roomsSaveData.RoomSaveDataList.Find(roomSaveData => roomSaveData.RoomID == RoomController.Instance.RoomID);
                if (_currentRoomSaveData == null)
                {
                    _currentRoomSaveData = new RoomSaveData();
                    _currentRoomSaveData.RoomID = RoomController.Instance.RoomID;
                    _currentRoomSaveData.GameObjectSaveDataList = new List<GameObjectSaveData>();
                    _roomsSaveData.RoomSaveDataList.Add(_currentRoomSaveData);
                }
            }
        }

        private void TryGetRoomsSaveData()
        {
            if (_roomsSaveData == null)
            {
                // GetString returns an empty string when the key is missing, which leads to a new
                // empty container instead of a parse.
                string jsonData = PlayerPrefs.GetString(RoomsSaveDataKey);
                if (!string.IsNullOrEmpty(jsonData))
                {
                    _roomsSaveData = JsonUtility.FromJson<RoomsSaveData>(jsonData);
                }
                else
                {
                    _roomsSaveData = new RoomsSaveData();
                    _roomsSaveData.RoomSaveDataList = new List<RoomSaveData>();
                }
            }
        }

        private void SaveRoomsSaveData()
        {
            PlayerPrefs.SetString(RoomsSaveDataKey, JsonUtility.ToJson(_roomsSaveData));
        }

        private bool IsTargetSaveDataExist(Transform target,bool judgeFullPath = true)
        {
            TryGetCurrentRoomSaveData();
            // The path is built the same way as Path in TryRecordGameObjectTransform, so a
            // full-path match finds records created there.
            var fullPath = MainAppUtil.GetFullPath(target) + "/" + target.name;
            return _currentRoomSaveData.GameObjectSaveDataList.Any(data => data.Name == target.name && (!judgeFullPath || data.Path == fullPath));
        }
    }
}

/*
 * Serializable containers for saved room contents: a list of rooms, each with an integer ID and a
 * list of objects recorded by name and path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Common
{
    [Serializable]
    public class RoomsSaveData
    {
        public List<RoomSaveData> RoomSaveDataList;
    }

    [Serializable]
    public class RoomSaveData
    {
        public int RoomID;
        public List<GameObjectSaveData> GameObjectSaveDataList;
    }
    
    [Serializable]
    public class GameObjectSaveData
    {
        public string Name;
        public string Path;
    }
}

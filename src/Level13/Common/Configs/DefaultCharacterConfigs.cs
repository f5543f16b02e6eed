/*
 * Editor-created asset holding a list of preset characters. Each entry names by string the part to
 * use for every slot, such as hair, eyes and clothing, and also holds skin and hair colours, a
 * position and a few integer settings. The class holds data only and has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Configs
{
    [CreateAssetMenu(fileName = "DefaultCharacterConfigs", menuName = "Configs/DefaultCharacterConfigs")]
    public class DefaultCharacterConfigs: ScriptableObject
    {
        public List<DefaultCharacterConfig> AllDefaultCharacterConfigs;
        
        [System.Serializable]
        public class DefaultCharacterConfig
        {
            public int index;

            public string name;

            public string hair;

            public string eye;

            public string emotion;

            public string eyebrow;

            public string mouth;

            public string blush;

            public string stickers;

            public string beard;

            public string scar;

            public string glasses;

            public string head;

            public string earring;

            public string necklace;

            public string bracelets;

            public string cloth;

            public string diapers;

            public string bibs;
            
            public string nipple;

            public int lockType;

            public int room;

            public int action;

            /// <summary>
            /// These defaults apply to newly added entries: age and path start empty, both colours
            /// start white, siblingIndex starts at -1 and pos starts at the origin.
            /// </summary>
            public string age = "";

            public Color skin = Color.white;

            public Color hairColor = Color.white;

            public int siblingIndex = -1;

            public string path = "";

            public Vector3 pos = Vector3.zero;
        }
    }
}

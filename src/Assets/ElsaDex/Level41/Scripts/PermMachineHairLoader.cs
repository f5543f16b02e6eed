/*
 * Loads and caches the four hair sprites for a hair sample. LoadHairData puts an empty
 * HairSpriteData into the cache and starts a coroutine. The coroutine requests all four sprites
 * from the room's person texture bundle at once, fills the fields as each request completes, and
 * invokes the callback once all four are done. GetHairData returns the cached object, which may
 * still be filling while its load runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using HotFix.Common;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class PermMachineHairLoader : MonoBehaviour
    {
        /// <summary>
        /// Keyed by HairSampleData instance. That class does not override equality, so two objects
        /// with equal fields become separate entries.
        /// </summary>
        private Dictionary<HairSampleData, HairSpriteData> _hairDataCache = new Dictionary<HairSampleData, HairSpriteData>();

        public void LoadHairData(HairSampleData hairSampleData , Action callback)
        {
            // The entry is added before loading finishes, so a second call for the same sample
            // calls back at once, possibly while its sprites are still null.
            if (_hairDataCache.ContainsKey(hairSampleData))
            {
                callback?.Invoke();
                return;
            }
            HairSpriteData data = new HairSpriteData();
            _hairDataCache.Add(hairSampleData,data);
            StartCoroutine(LoadFromAssetBundleAsync(hairSampleData,data,callback));
        }

        public HairSpriteData GetHairData(HairSampleData hairSampleData)
        {
            if (_hairDataCache.ContainsKey(hairSampleData))
            {
                return _hairDataCache[hairSampleData];
            }

            return null;
        }

        private IEnumerator LoadFromAssetBundleAsync(HairSampleData hairSampleData , HairSpriteData hairSpriteData , Action callback)
        {
            bool operation1Completed = false;
            bool operation2Completed = false;
            bool operation3Completed = false;
            bool operation4Completed = false;
            // Room 41 gives the file "level41_person_texture.unity3d" in folder "level41", joined
            // by Path.Combine with the platform's separator.
            AssetBundleManager.Instance.LoadAsset(Path.Combine(string.Format("level{0}",hairSampleData.RoomID), string.Format("level{0}_person_texture.unity3d",hairSampleData.RoomID)),(assetBundle) =>
            {
                // Enum names are lowercased into the path; gender Female with hair index 2 gives a
                // folder like hairfemale/<type>/2/.
                var operation1 = assetBundle.LoadAssetAsync<Sprite>(string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/hair{1}/{2}/{3}/hair_0.png",hairSampleData.RoomID,hairSampleData.Gender.ToString().ToLower() , hairSampleData.CharacterType.ToString().ToLower(),hairSampleData.HairIndex));
                operation1.completed += (operationHandle) =>
                {
                    // A missing sprite leaves its field null, but the flag is still set so the
                    // wait can finish.
                    if (operation1.asset != null)
                    {
                        hairSpriteData.Hair0 = operation1.asset as Sprite;
                    }
                   
                    operation1Completed = true;
                    
                };
                
                var operation2 = assetBundle.LoadAssetAsync<Sprite>(string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/hair{1}/{2}/{3}/hair_1.png",hairSampleData.RoomID,hairSampleData.Gender.ToString().ToLower() , hairSampleData.CharacterType.ToString().ToLower(),hairSampleData.HairIndex));
                operation2.completed += (operationHandle) =>
                {
                    if (operation2.asset != null)
                    {
                        hairSpriteData.Hair1 = operation2.asset as Sprite;
                    }
                   
                    operation2Completed = true;
                    
                };

                var operation3 = assetBundle.LoadAssetAsync<Sprite>(string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/hair{1}/{2}/{3}/hair_b_0.png",hairSampleData.RoomID,hairSampleData.Gender.ToString().ToLower() , hairSampleData.CharacterType.ToString().ToLower(),hairSampleData.HairIndex));
                operation3.completed += (operationHandle) =>
                {
                    if (operation3.asset != null)
                    {
                        hairSpriteData.Hairb0 = operation3.asset as Sprite;
                    }
                   
                    operation3Completed = true;
                    
                };

                var operation4 = assetBundle.LoadAssetAsync<Sprite>(string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/hair{1}/{2}/{3}/hair_b_1.png",hairSampleData.RoomID,hairSampleData.Gender.ToString().ToLower() , hairSampleData.CharacterType.ToString().ToLower(),hairSampleData.HairIndex));
                operation4.completed += (operationHandle) =>
                {
                    if (operation4.asset != null)
                    {
                        hairSpriteData.Hairb1 = operation4.asset as Sprite;
                    }
                   
                    operation4Completed = true;
                    
                };
            });

            // The four requests run in parallel, and the callback waits until every completion
            // handler has fired.
            yield return new WaitUntil(() => operation1Completed && operation2Completed && operation3Completed && operation4Completed);
            
            
            callback?.Invoke();
        }
        
        [Serializable]
        public class HairSampleData
        {
            public int RoomID;
            public CharacterController.CharacterType CharacterType;
            public Gender Gender;
            public int HairIndex;
        }

        public enum Gender
        {
            Female,
            Male
        }
        
        /// <summary>
        /// Holds the hair_0, hair_1, hair_b_0 and hair_b_1 sprites; any of them is null when its
        /// asset is absent.
        /// </summary>
        public class HairSpriteData
        {
            public Sprite Hair0;
            public Sprite Hair1;
            public Sprite Hairb0;
            public Sprite Hairb1;
        }
    }
}

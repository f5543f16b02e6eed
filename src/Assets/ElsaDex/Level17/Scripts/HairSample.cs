/*
 * Loads up to four hair sprites for a hair index from a per-room asset bundle, caches them in
 * _hairData, and applies a cached set to four Image components. A caller runs
 * LoadFromAssetBundleAsync as a coroutine; it starts four asynchronous loads whose completion
 * handlers fill one HairData entry and set completion flags. When all four flags are set, the
 * callback runs and ChangeHairVisual can show that index. ChangeHairVisual ignores an index with
 * no entry yet, so calling it too early leaves the current hair unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP
{
    /// <summary>
    /// 发型资源加载
    /// </summary>
    public class HairSample : MonoBehaviour
    {
        [SerializeField] private Image _hair0;
        [SerializeField] private Image _hair1;
        [SerializeField] private Image _hairb0;
        [SerializeField] private Image _hairb1;

        [SerializeField] private int _hairIndex;

        /// <summary>
        /// Room number inserted into the bundle path and into every asset path inside the bundle.
        /// </summary>
        [SerializeField] private int _roomID;

        /// <summary>
        /// Cache keyed by hair index. An entry is created by whichever load handler for that index
        /// finishes first, and entries are never removed.
        /// </summary>
        private Dictionary<int, HairData> _hairData = new Dictionary<int, HairData>();

        /// <summary>
        /// Last index passed to ChangeHairVisual that had a cache entry; it stays 0 until such a
        /// call.
        /// </summary>
        private int _currentHairIndex;

        public int CurrentHairIndex => _currentHairIndex;

        /// <summary>
        /// 发型 
        /// </summary>
        /// <param name="index"></param>
        public void ChangeHairVisual(int index)
        {
            // Unknown indexes are ignored entirely, leaving the images and _currentHairIndex as
            // they were.
            if (_hairData.ContainsKey(index))
            {
                _currentHairIndex = index;
                // 检查和设置 hair_0 的状态
                if (_hairData[index].Hair0 != null)
                {
                    // All four slots follow the same rule: a null sprite hides its Image, and a
                    // loaded sprite shows it. A style lacking a layer therefore clears the
                    // previous style's layer.
                    _hair0.gameObject.SetActive(true);
                    _hair0.sprite = _hairData[index].Hair0;
                }
                else
                {
                    _hair0.gameObject.SetActive(false);
                }

                // 检查和设置 hair_1 的状态
                if (_hairData[index].Hair1 != null)
                {
                    _hair1.gameObject.SetActive(true);
                    _hair1.sprite = _hairData[index].Hair1;
                }
                else
                {
                    _hair1.gameObject.SetActive(false);
                }

                // 检查和设置 hair_b_0 的状态
                if (_hairData[index].Hairb0 != null)
                {
                    _hairb0.gameObject.SetActive(true);
                    _hairb0.sprite = _hairData[index].Hairb0;
                }
                else
                {
                    _hairb0.gameObject.SetActive(false);
                }

                // 检查和设置 hair_b_1 的状态
                if (_hairData[index].Hairb1 != null)
                {
                    _hairb1.gameObject.SetActive(true);
                    _hairb1.sprite = _hairData[index].Hairb1;
                }
                else
                {
                    _hairb1.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 加载发型资源
        /// </summary>
        /// <param name="hairIndex"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public IEnumerator LoadFromAssetBundleAsync(int hairIndex, Action callback)
        {
            // The completion handlers set these flags and the WaitUntil below polls them; they are
            // captured locals, so each call has its own set.
            var operation1Completed = false;
            var operation2Completed = false;
            var operation3Completed = false;
            var operation4Completed = false;
            // For room 17, the bundle is level17 and level17_person_texture.unity3d joined by
            // Path.Combine. The four sprite loads start only inside this callback, once the bundle
            // is supplied.
            AssetBundleManager.Instance.LoadAsset(Path.Combine(string.Format("level{0}", _roomID),
                    string.Format("level{0}_person_texture.unity3d", _roomID)),
                assetBundle =>
                {
                    // The four asset paths differ only in file name; for room 17 and hair 3 the
                    // first is
                    // Assets/ElsaDex/Level17/Texture/CreatePerson/hairmale/adult/3/hair_0.png.
                    var operation1 =
                        assetBundle.LoadAssetAsync<Sprite>(
                            string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/hairmale/adult/{1}/hair_0.png",
                                _roomID, hairIndex));
                    operation1.completed += operationHandle =>
                    {
                        // Any of the four handlers may finish first, so each one ensures the entry
                        // exists before writing its slot. An asset that comes back null leaves its
                        // slot as it was.
                        TryAddHairData(hairIndex);

                        if (operation1.asset != null)
                        {
                            _hairData[hairIndex].Hair0 = operation1.asset as Sprite;
                        }

                        operation1Completed = true;
                    };

                    var operation2 =
                        assetBundle.LoadAssetAsync<Sprite>(
                            string.Format("Assets/ElsaDex/Level{0}/Texture/CreatePerson/hairmale/adult/{1}/hair_1.png",
                                _roomID, hairIndex));
                    operation2.completed += operationHandle =>
                    {
                        TryAddHairData(hairIndex);

                        if (operation2.asset != null)
                        {
                            _hairData[hairIndex].Hair1 = operation2.asset as Sprite;
                        }

                        operation2Completed = true;
                    };

                    var operation3 = assetBundle.LoadAssetAsync<Sprite>(
                        string.Format(
                            "Assets/ElsaDex/Level{0}/Texture/CreatePerson/hairmale/adult/{1}/hair_b_0.png", _roomID,
                            hairIndex));
                    operation3.completed += operationHandle =>
                    {
                        TryAddHairData(hairIndex);

                        if (operation3.asset != null)
                        {
                            _hairData[hairIndex].Hairb0 = operation3.asset as Sprite;
                        }

                        operation3Completed = true;
                    };

                    var operation4 = assetBundle.LoadAssetAsync<Sprite>(
                        string.Format(
                            "Assets/ElsaDex/Level{0}/Texture/CreatePerson/hairmale/adult/{1}/hair_b_1.png", _roomID,
                            hairIndex));
                    operation4.completed += operationHandle =>
                    {
                        TryAddHairData(hairIndex);

                        if (operation4.asset != null)
                        {
                            _hairData[hairIndex].Hairb1 = operation4.asset as Sprite;
                        }

                        operation4Completed = true;
                    };
                });
            // Resumes only after all four handlers have run; the callback, which may be null, is
            // invoked only then.
            yield return new WaitUntil(() => operation1Completed && operation2Completed && operation3Completed &&
                                             operation4Completed);
            callback?.Invoke();
        }

        /// <summary>
        /// Adds an entry only when none exists, so loading the same index again reuses its HairData
        /// and overwrites only the slots whose asset loaded.
        /// </summary>
        private void TryAddHairData(int index)
        {
            if (!HasHairData(index))
            {
                AddNewHairData(index);
            }
        }

        /// <summary>
        /// Starts with all four sprites null, so slots whose load returns nothing stay hidden in
        /// ChangeHairVisual.
        /// </summary>
        private void AddNewHairData(int index)
        {
            var newHairData = new HairData();
            newHairData.Index = index;
            newHairData.Hair0 = null;
            newHairData.Hair1 = null;
            newHairData.Hairb0 = null;
            newHairData.Hairb1 = null;
            _hairData.Add(index, newHairData);
        }

        private bool HasHairData(int index)
        {
            return _hairData.ContainsKey(index);
        }

        /// <summary>
        /// 发型数据
        /// </summary>
        public class HairData
        {
            /// <summary>
            /// Index is set to the dictionary key. Hair0, Hair1, Hairb0 and Hairb1 hold the hair_0,
            /// hair_1, hair_b_0 and hair_b_1 files, and any of them may be null.
            /// </summary>
            public int Index;
            public Sprite Hair0;
            public Sprite Hair1;
            public Sprite Hairb0;
            public Sprite Hairb1;
        }
    }
}

/*
 * Each click flips isopen and the active state of the open and closed switch graphics and the
 * screen. It then starts or pauses the sweep and blip tweens and starts or stops the "Radar"
 * music. The tweens are created on the first open and afterwards only paused and resumed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 描述 : 雷达脚本
/// 创建时间 : 2022/12/20 11:53
/// 版本号 : v1.0
/// </summary>
namespace MAINAPP
{
    public class SwitchRadar : MonoBehaviour
    {
        public Button btn;
        public GameObject switch_open;
        public GameObject switch_close;
        public GameObject _screen;
        public Tween _Tween1;
        /// <summary>
        /// One fade tween per _feiji image, created together with _Tween1.
        /// </summary>
        public Tween[] _Tweenfei;

        public GameObject _biao;
        public Image[] _feiji;

        private bool isopen;

        private string audioId;

        private void Awake()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            isopen = !isopen;
            // These objects toggle from their current state rather than from isopen, so their
            // starting state sets which graphic shows when open.
            switch_open.SetActive(!switch_open.activeSelf);
            switch_close.SetActive(!switch_close.activeSelf);
            _screen.SetActive(!_screen.activeSelf);
            if (isopen)
            {
                if (_Tween1 == null)
                {
                    // A full turn every 5 seconds, linear, restarting forever.
                    _Tween1 = _biao.transform.DORotate(new Vector3(0,0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    _Tweenfei = new Tween[_feiji.Length];
                    for (int i = 0; i < _feiji.Length;i++)
                    {
                        // Integer Random.Range excludes the upper bound, so each blip starts after
                        // 1, 2 or 3 seconds and then fades to transparent and back every 2
                        // seconds, forever.
                        int _rand = Random.Range(1,4);
                        _Tweenfei[i] = _feiji[i].DOFade(0, 2).SetDelay(_rand).SetLoops(-1, LoopType.Yoyo);
                    } 
                }
                else
                {
                    _Tween1.Play();
                    for (int i = 0; i < _Tweenfei.Length; i++)
                    {
                        _Tweenfei[i].Play();
                    } 
                }
                // Each open requests new music, and the callback overwrites audioId with its id.
                Util.PlayMusic("Radar", (id) =>
                {
                    audioId = id;
                });
            }
            else
            { 
                if (_Tween1 != null)
                {
                    _Tween1.Pause();
                    for (int i = 0; i < _Tweenfei.Length; i++)
                    {
                        _Tweenfei[i].Pause();
                    } 
                }

                // Stops the music started by the latest open, using the id stored from its
                // callback.
                if (audioId != "")
                { 
                    AudioManager.Instance.StopMusicByGUID(audioId);
                } 
            }
        }
    }

}

/*
 * Hides the manicure panel without animation on start. It opens the panel with an animation, after
 * up to two sounds, whenever any entry asks to start the game.
 */
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class ManicureGame : MonoBehaviour
    {
        [SerializeField]
        private ManicureGamePanel _manicureGamePanel;

        [SerializeField]
        private List<ManicureGameEntry> _manicureGameEntries;
        
        [SerializeField]
        private string _soundName;

        [SerializeField]
        private string _soundName2;

        private void Awake()
        {
            _manicureGamePanel.ToggleVisibility(false, true);
            foreach (var item in _manicureGameEntries)
            {
                // Every entry shares this one handler, so any of them can open the panel.
                item.OnTryToTriggerManicureGame += StartGame;
            }
        }

        private void StartGame()
        {
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlaySoundName(_soundName, 1f, 0f, null);
            }
            if (!string.IsNullOrEmpty(_soundName2))
            {
                Util.PlaySoundName(_soundName2, 1f, 0f, null);
            }
            // ToggleVisibility returns early when the panel is already showing, so a repeated
            // request only replays the sounds.
            _manicureGamePanel.ToggleVisibility(true, false);
        }
    }
}

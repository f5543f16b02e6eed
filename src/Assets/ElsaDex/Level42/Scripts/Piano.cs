/*
 * Advances the piano's frame animation by one step each time any of its keys is tapped, wrapping
 * from the last frame back to the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class Piano : MonoBehaviour
    {
        [SerializeField] private List<PianoKey> _pianoKeys;

        [SerializeField] private List<GameObject> _pianoAnimFrames;

        private void Awake()
        {
            foreach (var key in _pianoKeys)
            {
                key.OnTapEvent += HandleOnTapEvent;
            }
        }

        private void HandleOnTapEvent()
        {
            ChangeToNextFrame();
        }

        /// <summary>
        /// Only the first active frame found is moved on, and if no frame is active nothing
        /// changes. With three frames the active one goes 0, 1, 2, 0.
        /// </summary>
        private void ChangeToNextFrame()
        {
            for (int i = 0; i < _pianoAnimFrames.Count; i++)
            {
                if (_pianoAnimFrames[i].activeSelf)
                {
                    _pianoAnimFrames[i].SetActive(false);
                    if (i + 1 < _pianoAnimFrames.Count)
                    {
                        _pianoAnimFrames[i + 1].SetActive(true);
                    }
                    else
                    {
                        _pianoAnimFrames[0].SetActive(true);
                    }

                    break;
                }
            }
        }
    }
}

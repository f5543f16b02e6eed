/*
 * Runs a tap-driven cash machine prop. A tap on the linked InteractButton switches to the open
 * visual, plays a sound and starts a coroutine that spawns a money item from a random prefab, lets
 * it fall and then switches back. The _isUsing flag is set on tap and cleared by the callback
 * handed to DoSpawnMoney, so further taps are blocked until the whole sequence ends. The coroutine
 * handle is kept so a new run can stop an old one, and it is cleared when a run completes.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace MainApp
{
    public class ATM : MonoBehaviour
    {
        [SerializeField]
        private GameObject _openVisual;

        [SerializeField]
        private GameObject _closeVisual;

        [SerializeField]
        private InteractButton _interactButton;

        /// <summary>
        /// Must hold at least one prefab, because an index from 0 to Count - 1 is drawn from it and
        /// an empty list would fail on the indexing.
        /// </summary>
        [SerializeField]
        private List<DragItem2D> _moneyPrefabs;

        [SerializeField]
        private Transform _moneySpawnPoint;

        [SerializeField]
        private Particle2DUGUI _particle;

        [SerializeField]
        private string _openSound;

        [SerializeField]
        private string _closeSound;

        private bool _isUsing;

        private Coroutine _spawnMoneyCoroutine;

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTapEvent;
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动

        private void HandleOnTapEvent()
        {
            // Taps during a running sequence are ignored, because the flag only returns to false
            // when DoSpawnMoney invokes its callback at the very end.
            if (!_isUsing)
            {
                _isUsing = true;
                _openVisual.SetActive(value: true);
                Util.PlaySoundName(_openSound);
                _closeVisual.SetActive(value: false);
                // Stops any leftover coroutine before the handle is replaced, so two spawn
                // sequences never work on the same fields.
                if (_spawnMoneyCoroutine != null)
                {
                    StopCoroutine(_spawnMoneyCoroutine);
                    _spawnMoneyCoroutine = null;
                }
                _spawnMoneyCoroutine = StartCoroutine(DoSpawnMoney(delegate
                {
                    _isUsing = false;
                }));
            }
        }

        /// <summary>
        /// A run pauses 0.5 s, turns the particles on, spawns the item, waits another 0.5 s and
        /// then starts the item's fall effect, which is about 1 s before the callback.
        /// </summary>
        private IEnumerator DoSpawnMoney(System.Action callback)
        {
            yield return new WaitForSeconds(0.5f);
            _particle.Play();
            // The integer overload of Random.Range excludes its upper bound, so Random.Range(1, 2)
            // returns 1 and the loop runs once.
            for (int count = Random.Range(1, 2); count > 0; count--)
            {
                int index = Random.Range(0, _moneyPrefabs.Count);
                // The item is parented to the spawn point, and the next lines zero its local
                // position and set unit scale, so it sits exactly on that point whatever the
                // prefab's own transform values are.
                DragItem2D item = Object.Instantiate(_moneyPrefabs[index], _moneySpawnPoint);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                yield return new WaitForSeconds(0.5f);
                // The fall effect starts only after the 0.5 s wait, so the item first sits still
                // at the spawn point.
                item.TriggerFallDownEffect();
            }
            _particle.Stop();
            // Clearing the handle here means a later tap finds no coroutine to stop.
            _spawnMoneyCoroutine = null;
            _openVisual.SetActive(value: false);
            Util.PlaySoundName(_closeSound);
            _closeVisual.SetActive(value: true);
            // Invoked last, so _isUsing stays true until the visuals and the sound have been
            // switched back.
            callback?.Invoke();
        }
    }
}

/*
 * Either of two buttons spawns a random entry from _prefabs at the spawn point and starts its fall
 * effect.
 */
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class XRayPrinter : MonoBehaviour
    {
        [SerializeField] private InteractButton _button;
        [SerializeField] private InteractButton _button2;
        [SerializeField] private List<DragItem2D> _prefabs;
        [SerializeField] private ParticleSystem _effect;
        [SerializeField] private Transform _spawnPoint;

        private void Awake()
        {
            _button.OnTapEvent += OnTap;
            _button2.OnTapEvent += OnTap;
        }

        private void OnTap()
        {
            // Random.Range with int arguments excludes the upper bound, so with 3 prefabs the
            // index is 0, 1 or 2.
            var x = Instantiate(_prefabs[Random.Range(0, _prefabs.Count)], _spawnPoint);
            x.transform.localPosition = Vector3.zero;
            x.TriggerFallDownEffect(false);
        }
    }
}

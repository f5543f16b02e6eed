/*
 * Caps the total number of live items across all listed generators. Each generator asks this
 * manager before spawning, and a spawn is allowed only while the summed CurrentGeneratedItemCount
 * is below _maxItemGenerateCount.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class ItemGeneratorManager : MonoBehaviour
    {
        [SerializeField]
        private List<ItemGenerator> _itemGenerators;

        [SerializeField]
        private int _maxItemGenerateCount;

        private void Awake()
        {
            foreach (var itemGenerator in _itemGenerators)
            {
                itemGenerator.ItemGenerateChecker += HandleItemGenerateChecker;
            }
        }

        private bool HandleItemGenerateChecker()
        {
            int itemGeneratedCount = 0;
            foreach (var itemGenerator in _itemGenerators)
            {
                itemGeneratedCount += itemGenerator.CurrentGeneratedItemCount;
            }
            // Example: a max of 3 with counts 2 and 1 sums to 3, so no generator spawns until an
            // item is destroyed. A max of 0 blocks every spawn.
            return itemGeneratedCount < _maxItemGenerateCount;
        }
    }
}

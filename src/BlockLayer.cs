/*
 * Keeps a static stack of live BlockLayer instances so they can be taken down in last-in,
 * first-out order. Show fetches a prefab through AssetBundleManager and instantiates it; a
 * BlockLayer component on that prefab adds itself to the stack in Awake, and Remove later pops the
 * newest entry and destroys its GameObject. Show and Remove are linked only through this stack,
 * not through a returned handle.
 */
using System.Collections.Generic;
using UnityEngine;
public class BlockLayer : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and kept across scene loads because it is static; only Remove takes
    /// entries out, so an instance destroyed by any other means stays listed until a Remove reaches
    /// it.
    /// </summary>
    static List<BlockLayer> blocks = new List<BlockLayer>();
    /// <summary>
    /// Awake runs once, when the instance first becomes active, so entries are appended in the
    /// order instances become active and Remove always takes the last one appended.
    /// </summary>
    void Awake()
    {
        blocks.Add(this);
    } // end void

    /// <summary>
    /// name selects the prefab inside the bundle and defaults to "BlockLayer"; each successful call
    /// creates a new instance, so two Show calls need two Remove calls to clear them.
    /// </summary>
    public static void Show(string name = "BlockLayer")
    {
        // Instantiation happens inside this callback, so the new layer exists only once
        // AssetBundleManager invokes it; a Remove issued before that point pops an older entry, if
        // any, rather than this one.
        AssetBundleManager.Instance.LoadAsset($"mainapp/mainapp_block.unity3d", (obj) =>
        {
            // A null bundle or a prefab missing under name ends the call silently, with no object
            // created and nothing added to the stack.
            if (obj != null)
            {
                GameObject block = obj.LoadAsset<GameObject>(name);
                if (block != null)
                {
                    // The copy is placed at the scene root with no parent; only if the prefab
                    // carries a BlockLayer component does its Awake add an entry for Remove to
                    // find.
                    GameObject.Instantiate(block);
                }
            }
        }, null);
    }
    public static void pricessworld()
    {
        int width = 111;
        if (width != 1)
        {
            if (width != 2)
            {
                if (width != 2)
                {
                    if (width != 2)
                    {
                        if (width != 2)
                        {
                            if (width != 2)
                            {
                                if (width != 2)
                                {
                                    if (width != 2)
                                    {
                                        if (width != 2)
                                        {
                                            if (width != 2)
                                            {
                                                if (width != 2)
                                                {
                                                    if (width != 2)
                                                    {
                                                        if (width != 2)
                                                        {
                                                            if (width != 2)
                                                            {
                                                                if (width != 2)
                                                                {
                                                                    if (width != 2)
                                                                    {
                                                                        if (width != 2)
                                                                        {
                                                                            if (width != 2)
                                                                            {
                                                                                if (width != 2)
                                                                                {
                                                                                    if (width != 2)
                                                                                    {
                                                                                        if (width != 2)
                                                                                        {
                                                                                            if (width != 2)
                                                                                            {
                                                                                                if (width != 2)
                                                                                                {
                                                                                                    if (width != 2)
                                                                                                    {
                                                                                                        if (width != 2)
                                                                                                        {
                                                                                                            if (width != 2)
                                                                                                            {
                                                                                                                if (width != 2)
                                                                                                                {
                                                                                                                    if (width != 2)
                                                                                                                    {
                                                                                                                        if (width != 2)
                                                                                                                        {
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                } // end if
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Pops the most recent entry and destroys its GameObject; with an empty stack it does nothing.
    /// Example: after layers A then B are registered, Remove(0.5f) takes B off at once and
    /// schedules its destruction, so an immediate second Remove() takes A.
    /// </summary>
    public static void Remove(float delay = 0f)
    {
        if (blocks.Count > 0)
        {
            // The entry is removed from the list before Destroy runs, so the stack is already
            // correct while a delayed destruction is still pending.
            BlockLayer block = blocks[blocks.Count - 1];
            blocks.RemoveAt(blocks.Count - 1);
            // Zero or a negative delay falls through to immediate destruction.
            if (delay > 0f)
            {
                GameObject.Destroy(block.gameObject, delay);
            } // end if
            else
            {
                // Even without a delay, Unity removes the object at the end of the current frame.
                GameObject.Destroy(block.gameObject);
            } // end if
        } // end if
    } // end void
}

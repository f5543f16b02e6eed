/*
 * Serves as a base for UI panels that find child objects by transform path and cache what they
 * find. Subclasses list pairs of button path and handler in OnClick, and Awake attaches each
 * handler. The static helpers keep a list of components, cloned from a hidden template, in step
 * with a requested count, and they name each clone by its list position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public abstract class BaseUIPanel : MonoBehaviour
{
    /// <summary>
    /// Entries are added on first lookup and are never removed or replaced.
    /// </summary>
    private Dictionary<string,GameObject> m_PathToGameObject = new Dictionary<string, GameObject>(1);
    private Dictionary<string,Image> m_PathToImage = new Dictionary<string, Image>(1);

    protected virtual IReadOnlyCollection<(string,UnityAction)> OnClick => Array.Empty<(string,UnityAction)>();
    
    /// <summary>
    /// A subclass that overrides Awake must call base.Awake, or its OnClick handlers are never
    /// attached.
    /// </summary>
    protected virtual void Awake()
    {
        foreach (var action in OnClick)
        {
            // Each button path is resolved through the cache, so this also fills
            // m_PathToGameObject.
            FindComponentByPath<Button>(action.Item1).onClick.AddListener(action.Item2);
        }
    }

    protected Image GetImage(string imagePath)
    {
        if (!m_PathToImage.TryGetValue(imagePath, out Image image))
        {
            // Goes through FindGameObjectByPath, so the GameObject gets cached as well.
            image = FindGameObjectByPath(imagePath).GetComponent<Image>();
            m_PathToImage.Add(imagePath, image);
        }
        
        return image;
    }
    
    protected void ImageSetSprite(string imagePath, Sprite sprite)
    {
        GetImage(imagePath).sprite = sprite;
    }
    
    protected void SetActive(string path, bool active)
    {
        FindGameObjectByPath(path).SetActive(active);
    }

    public GameObject FindGameObjectByPath(string path,bool fixExsit=true)
    {
        // When fixExsit is false, the cache is neither read nor written, and every call searches
        // the hierarchy again.
        if (!fixExsit || !m_PathToGameObject.TryGetValue(path, out GameObject target))
        {
            // transform.Find searches relative to this panel, so a path that matches nothing fails
            // here before anything is cached.
            target = transform.Find(path).gameObject;
            
            if (fixExsit)
            {
                m_PathToGameObject.Add(path, target);
            }
        }

        return target;
    }

    

    public TComponent FindComponentByPath<TComponent>(string path, bool fixExsit = true) where TComponent: Component
    {
        return FindGameObjectByPath(path, fixExsit).GetComponent<TComponent>();
    }

    public static List<TComponent> CreateDynamicUI<TComponent>(GameObject template, int createCount,Action<TComponent,int> newAddItemAction) where TComponent : Component
    {
        var allItems = new List<TComponent>(createCount);
        
        ResetDynamicUI(template, createCount, allItems, newAddItemAction);

        return allItems;
    }
    
    public static void ResetDynamicUI<TComponent>(GameObject template, int resetCount, List<TComponent> exsitItems
        ,Action<TComponent,int> newAddItemAction) where TComponent : Component
    {
        // The template stays hidden and only the clones are shown, and the clones share its
        // parent.
        template.SetActive(false);
        
        var parent =  template.transform.parent;

        var beforeCount = exsitItems.Count;
        
        // Example: with 2 items and resetCount 5, Item2 to Item4 are created and the callback runs
        // for 2, 3 and 4 only, while existing items are not passed to it again.
        if (resetCount > beforeCount)
        {
            //创建新Item
            
             for(var i = beforeCount; i < resetCount; i++)
             {
                 var go=GameObject.Instantiate(template, parent);
                 go.name = $"Item{i}";
                 go.gameObject.SetActive(true);
                 var itemComponent = go.GetComponent<TComponent>(); 
                 exsitItems.Add(itemComponent);
                 
                 newAddItemAction(itemComponent,i);
             }
        }
        else if (resetCount < beforeCount)
        {
            // 销毁
            for (var idx = resetCount; idx < beforeCount; idx++)
            {
                //拿到对应 TComponent 的GameObject 删除
                GameObject.Destroy(exsitItems[idx].gameObject);
            }
             // Example: with 5 items and resetCount 2, indices 2 to 4 are destroyed and removed,
             // so the list ends up 2 long.
             exsitItems.RemoveRange(resetCount,beforeCount - resetCount);
        }
    }

    public static void RemoveDynamicUIItem<TComponent>(List<TComponent> exsitItems, int removeIndex)
        where TComponent : Component
    {
        // Unity destroys the object at the end of the frame, but the list entry is removed at
        // once.
        GameObject.Destroy(exsitItems[removeIndex].gameObject);
        exsitItems.RemoveAt(removeIndex);
        
        //修改名称
        for (var idx = removeIndex; idx < exsitItems.Count; idx++)
        {
            // Keeps names equal to positions: removing index 1 from four items renames Item2 and
            // Item3 to Item1 and Item2.
            exsitItems[idx].name = $"Item{idx}";
        }
    }
}

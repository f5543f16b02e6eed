/*
 * Persists a picture-decoration scene in PlayerPrefs under keys prefixed "pic_dec_", using
 * PlayerPrefsX for bools and Vector3 values. A running counter hands out item numbers, and each
 * numbered item keeps an existence flag plus position, scale, parent name, type and index keys.
 * SaveItem writes an item's keys under its Transform name, while LoadParentName, LoadType,
 * LoadIndex and IsItemExist read them back by number. These match only when the item's name is
 * that number's decimal text.
 */
using UnityEngine;

public class DataManager
{
    public static int GetLastIndex()
    {
        return PlayerPrefs.GetInt("pic_dec_last", 0);
    }

    /// <summary>
    /// Reads the stored counter (0 when unset), adds one, flags that number as existing and saves
    /// the new counter. On first use it returns 1.
    /// </summary>
    public static int AddNewIndex()
    {
        int index = PlayerPrefs.GetInt("pic_dec_last", 0);
        index += 1;
        PlayerPrefsX.SetBool("pic_dec_" + index.ToString() + "_exist", true);
        PlayerPrefs.SetInt("pic_dec_last", index);
        return index;
    }

    public static void SaveContentPosition(float x)
    {
        PlayerPrefs.SetFloat("pic_dec_contentposition", x);
    }

    public static float LoadContentPosition()
    {
        return PlayerPrefs.GetFloat("pic_dec_contentposition", 0f);
    }

    public static void SavePosition(string name, Vector3 pos)
    {
        PlayerPrefsX.SetVector3("pic_dec_" + name + "_position", pos);
    }

    public static Vector3 LoadPosition(string name)
    {
        return PlayerPrefsX.GetVector3("pic_dec_" + name + "_position");
    }

    public static void SaveScale(string name, Vector3 scale)
    {
        PlayerPrefsX.SetVector3("pic_dec_" + name + "_scale", scale);
    }

    public static Vector3 LoadScale(string name)
    {
        return PlayerPrefsX.GetVector3("pic_dec_" + name + "_scale");
    }

    public static void SaveSibling(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            PlayerPrefs.SetInt("pic_dec_" + parent.GetChild(i).name + "_sibling", i);
        }
    }

    /// <summary>
    /// Restores saved child order. Children with no saved key default to childCount + i, so they
    /// sort after every saved child and keep their current order.
    /// </summary>
    public static void LoadSibling(Transform parent)
    {
        if (parent.childCount == 0) return;

        Transform[] parray = new Transform[parent.childCount];
        int[] order = new int[parent.childCount];
        for (int i = 0; i < parent.childCount; i++)
        {
            parray[i] = parent.GetChild(i);
            order[i] = PlayerPrefs.GetInt("pic_dec_" + parent.GetChild(i).name + "_sibling", parent.childCount + i);
        }
        // Sorts the Transforms by their keys. For example, saved keys A=1, C=0 and an unsaved B
        // (default 3+1=4) give [1,4,0], which becomes C, A, B.
        System.Array.Sort(order, parray);
        for (int i = 0; i < parent.childCount; i++)
        {
            parray[i].SetSiblingIndex(i);
        }
    }

    public static void SaveWall(int index)
    {
        PlayerPrefs.SetInt("pic_dec_wall", index);
    }

    public static int LoadWall()
    {
        return PlayerPrefs.GetInt("pic_dec_wall", 0);
    }

    public static void SaveFloor(int index)
    {
        PlayerPrefs.SetInt("pic_dec_floor", index);
    }

    public static int LoadFloor()
    {
        return PlayerPrefs.GetInt("pic_dec_floor", 0);
    }

    public static void SaveItem(Transform item)
    {
        SavePosition(item.name, item.localPosition);
        SaveScale(item.name, item.localScale);

        // Stores the parent's name, so every item must have a parent. Type and index come from a
        // DragItem component the item must carry.
        PlayerPrefs.SetString("pic_dec_" + item.name + "_parent", item.parent.name);
        PlayerPrefs.SetInt("pic_dec_" + item.name + "_type", item.GetComponent<DragItem>().type);
        PlayerPrefs.SetInt("pic_dec_" + item.name + "_index", item.GetComponent<DragItem>().index);
    }

    public static void LoadItem(Transform item)
    {
        item.localPosition = LoadPosition(item.name);
        item.localScale = LoadScale(item.name);
    }

    public static string LoadParentName(int index)
    {
        return PlayerPrefs.GetString("pic_dec_" + index + "_parent", "");
    }

    public static int LoadType(int index)
    {
        return PlayerPrefs.GetInt("pic_dec_" + index + "_type", 0);
    }

    public static int LoadIndex(int index)
    {
        return PlayerPrefs.GetInt("pic_dec_" + index + "_index", 0);
    }

    public static bool IsItemExist(int index)
    {
        return PlayerPrefsX.GetBool("pic_dec_" + index + "_exist", false);
    }

    /// <summary>
    /// Clears only the existence flag. The item's other keys are left in place.
    /// </summary>
    public static void DeleteItem(Transform item)
    {
        PlayerPrefsX.SetBool("pic_dec_" + item.name + "_exist", false);
    }

    /// <summary>
    /// Deleting the counter makes the next AddNewIndex return 1 again.
    /// </summary>
    public static void ClearData()
    {
        PlayerPrefs.DeleteKey("pic_dec_floor");
        PlayerPrefs.DeleteKey("pic_dec_wall");

        PlayerPrefs.DeleteKey("pic_dec_last");
    }
}

// The app's list of its rooms and decoration categories, read from the resource "DetailConfig" (Resources/DetailConfig.json, shipped in the assembly).
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class DetailConfig
{
    public SubAppConfig[] appList = new SubAppConfig[0];
    public TypeConfig[] decorateDetail = new TypeConfig[0];
    public int decorateVersion;

    public void Init()
    {
        TextAsset data = Resources.Load<TextAsset>("DetailConfig");
        string text = data != null ? data.text : Shipped();
        if (text == null)
        {
            Debug.LogWarning("DetailConfig: resource DetailConfig not found");
            return;
        }
        JsonConvert.PopulateObject(text, this);
    }

    // The file shipped beside this class (Resources/DetailConfig.json), built into the game's assembly.
    static string Shipped()
    {
        using (var stream = typeof(DetailConfig).Assembly.GetManifestResourceStream("DetailConfig.json"))
        {
            return stream == null ? null : new System.IO.StreamReader(stream).ReadToEnd();
        }
    }

    public SubAppConfig GetInfoByName(string name)
    {
        int index = GetIndexByName(name);
        return index > 0 ? appList[index - 1] : null;
    }

    // The room's number (its place in appList, from 1), or -1.
    public int GetIndexByName(string name)
    {
        for (int i = 0; i < appList.Length; i++)
        {
            if (appList[i].name == name) return i + 1;
        }
        return -1;
    }

    [Serializable]
    public class SubAppConfig
    {
        public string name;
        public bool isOpen;
        public int version;
        public bool isLock;
        public bool isNew;
    }

    [Serializable]
    public class TypeConfig
    {
        public string name;
        public int thirdNum;
    }
}

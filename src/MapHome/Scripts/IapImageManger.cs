/*
 * Keeps a queue of relative file paths and downloads them one at a time into
 * Application.persistentDataPath, using a base URL read from PlayerPrefs. Callers queue files
 * through AddFile on the lazily created Instance. Start keeps the object alive across scenes and
 * starts DownloadFile, which loops forever over the head of DownloadList. A failed request goes to
 * the back of the queue to be retried. A finished file is written to disk, its callback runs and
 * its entry is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapImageManger : MonoBehaviour
{
    public List<DownloadStruct> DownloadList = new List<DownloadStruct>();

    public class DownloadStruct
    {
        public string path;
        public string imageType;
        public string roomName;
        /// <summary>
        /// Set while the coroutine is fetching this entry; AddFile will then only replace the
        /// entry's callback, never remove or move it.
        /// </summary>
        public bool isDownloading;
        public System.Action callback;

        public DownloadStruct(string path, string imageType, string roomName, System.Action callback = null)
        {
            this.path = path;
            this.imageType = imageType;
            this.roomName = roomName;
            this.callback = callback;
        }
    }

    private static IapImageManger m_instance = null;
    /// <summary>
    /// The first read creates a GameObject carrying this component, so the download loop only
    /// starts once something has asked for the instance.
    /// </summary>
    public static IapImageManger Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "IapImageManger";
                m_instance = go.AddComponent<IapImageManger>();
            }
            return m_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(DownloadFile());
    }

    /// <summary>
    /// Returns true only when a new entry was queued. A file already on disk runs the callback at
    /// once and returns false. A path already queued gets the new callback, the old one being
    /// dropped, and returns false, unless index is non-negative and the entry is not downloading;
    /// then the entry is removed and requeued at index. index must lie within 0..Count or
    /// List.Insert throws.
    /// </summary>
    public bool AddFile(string path, string imageType = "", string roomName = "", System.Action callback = null, int index = -1)
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + path))
        {
            callback?.Invoke();
            return false;
        }
        
        for (int i = 0; i < DownloadList.Count; i++)
        {
            if (path == DownloadList[i].path)
            {
                if (DownloadList[i].isDownloading || index < 0)
                {
                    DownloadList[i].callback = callback;
                    return false;
                }
                else
                {
                    DownloadList.Remove(DownloadList[i]);
                }
            }
        }

        if (index < 0)
        {
            DownloadList.Add(new DownloadStruct(path, imageType, roomName, callback));
        }
        else
        {
            DownloadList.Insert(index, new DownloadStruct(path, imageType, roomName, callback));
        }

        return true;
    }

    System.Collections.IEnumerator DownloadFile()
    {
        while (true)
        {
            // 没有资源
            if (DownloadList.Count == 0)
            {
                yield return new WaitForSeconds(1);
                continue;
            }

            // 获取正在执行的Item
            DownloadStruct download = DownloadList[0];
            if (!string.IsNullOrEmpty(download.imageType) && !string.IsNullOrEmpty(download.roomName))
            {
                string eventName = "otp_page_download_start";
                var parameters = new System.Collections.Generic.Dictionary<string, string>();
                parameters.Add("module", download.imageType);
                parameters.Add("page", download.roomName);
                AnalyticsManager.SendEvent(eventName, parameters);
            }
            download.isDownloading = true;
            // The relative path is appended straight to the base, so the stored base has to end
            // with a slash.
            string url = PlayerPrefs.GetString("remote_url", "https://assets.example/ios/test/13/") + download.path;
            UnityEngine.Networking.UnityWebRequest _request = UnityEngine.Networking.UnityWebRequest.Get(url);
            _request.disposeDownloadHandlerOnDispose = true;
            // AddFile can insert entries ahead of this one while the request is in flight, so the
            // entry is later removed by reference instead of at index 0.
            yield return _request.SendWebRequest();
            if (_request.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError || _request.result == UnityEngine.Networking.UnityWebRequest.Result.ProtocolError)
            {
                Debug.Log("IapImageManger Download fail:" + url);
                download.isDownloading = false;
                // Moving the failed entry to the back lets the rest of the queue proceed; it is
                // retried with no limit after a one-second pause.
                DownloadList.Remove(download);
                DownloadList.Add(download);
                yield return new WaitForSeconds(1);
            }
            else
            {
                if (!string.IsNullOrEmpty(download.imageType) && !string.IsNullOrEmpty(download.roomName))
                {
                    string eventName = "otp_page_download_complete";
                    var parameters = new System.Collections.Generic.Dictionary<string, string>();
                    parameters.Add("module", download.imageType);
                    parameters.Add("page", download.roomName);
                    AnalyticsManager.SendEvent(eventName, parameters);
                }
                Debug.Log("IapImageManger Download success:" + url);
                // Creates the path's folders before writing: for "a/b/c.png" it ensures
                // persistentDataPath/a and persistentDataPath/a/b exist, then writes c.png inside.
                string[] folder = download.path.Split('/');
                string assetsPath = Application.persistentDataPath;
                for (int i = 0; i < folder.Length - 1; i++)
                {
                    assetsPath += "/" + folder[i];
                    if (!System.IO.Directory.Exists(assetsPath))
                    {
                        System.IO.Directory.CreateDirectory(assetsPath);
                    }
                }
                assetsPath += "/" + folder[folder.Length - 1];
                System.IO.File.WriteAllBytes(assetsPath, _request.downloadHandler.data);

                // Runs whichever callback AddFile last assigned for this path, then takes the
                // entry out of the queue.
                download.callback?.Invoke();
                DownloadList.Remove(download);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/*
 * An editor-style helper that swaps one asset GUID for another across a folder tree. FindOldId
 * reads the GUID from a source .meta file, and CreateNewID makes a new 32-hex-digit GUID. ChangeId
 * fills in either value if it is empty, gathers every .prefab and .unity file plus any file with
 * the same name as the source .meta, and replaces each occurrence of the old id, line by line.
 * GetAllFilesInFolder does the recursive search and rebuilds each result path from the given root.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Hashtable = System.Collections.Hashtable;


public class ChangeGuid : MonoBehaviour
{
    public static string[] mSuffixs = new string[] { ".prefab", ".unity" };
    const string GuidStart = "guid:";
    const string MetaSuffix = ".meta";

    [HeaderAttribute("需要修改的源meta文件名(需完整路径,可以不用加.meta)")]
    public string mSourceFilePath = "Assets/ElsaDex/Level32/Script/DragToolLevel32.cs";

    [HeaderAttribute("需要改变的旧ID")]
    [ReadOnlyAttribute]
    public string mOldId;
    [HeaderAttribute("新ID")]
    public string mNewId;
    [HeaderAttribute("需要遍历的根目录")]
    public string mSourceDir;

    public void FindOldId()
    {
        if (mSourceFilePath.IsEmpty())
        {
            MyDebug.PrintErr("mSourceFilePath 文件路径不能为空!");
            return;
        }

        // This also changes the stored field, so the ".meta" suffix stays on mSourceFilePath for
        // later calls.
        if (!mSourceFilePath.EndsWith(MetaSuffix))
        {
            mSourceFilePath += MetaSuffix;
        }
        string[] strs = File.ReadAllLines(mSourceFilePath);
        for (int i = 0; i < strs.Length; i++)
        {
            // Takes the first line that starts with "guid:" at column 0 and strips every space
            // from the rest of it. If no line matches, mOldId keeps its previous value.
            if (strs[i].StartsWith(GuidStart))
            {
                mOldId = strs[i].Substring(GuidStart.Length);
                mOldId = mOldId.Replace(" ", "");
                break;
            }
        }
        MyDebug.Print($"源文件:{mSourceFilePath}里的旧Guid:{mOldId}");
    }
    public void CreateNewID()
    {
        // The "N" format gives 32 lowercase hex digits with no hyphens, the same shape as a GUID
        // in a Unity .meta file.
        mNewId = System.Guid.NewGuid().ToString("N");
        MyDebug.Print("新guid:" + mNewId);

    }

    public void ChangeId()
    {

        if (mSourceDir.IsEmpty())
        {
            MyDebug.PrintWarning("请输入要修改的文件根目录!");
            return;
        }

        if (mOldId.IsEmpty())
        {
            FindOldId();
        }

        if (mNewId.IsEmpty())
        {
            CreateNewID();
        }

        // Keeps only the file name after the last "/" and makes sure it ends in .meta. It is then
        // used as one more suffix, so the source .meta file itself is rewritten along with the
        // prefabs and scenes. Any other file in the tree whose name ends the same way is rewritten
        // too.
        string curFile = mSourceFilePath;
        int index = mSourceFilePath.LastIndexOf("/");
        if (index >= 0)
        {
            curFile = mSourceFilePath.Substring(index + 1);
        }
        if (!curFile.EndsWith(MetaSuffix))
        {
            curFile += MetaSuffix;
        }
        List<string> pathList = GetAllFilesInFolder(mSourceDir, new string[] { ".prefab", ".unity", curFile });

        // Null means mSourceDir does not exist, so nothing is changed.
        if (pathList == null)
        {
            return;
        }

        for (int i = 0; i < pathList.Count; i++)
        {
            ReadFiles(pathList[i], mOldId, mNewId);
        }

        MyDebug.Print($"{mSourceDir}目录下所有.prefab和.unity文件修改完毕!共{pathList.Count}项! " +
            $"旧id:{mOldId} 新id:{mNewId}.");
    }

    private static void ReadFiles(string path, string oldId, string newId)
    {
        string[] strs = File.ReadAllLines(path);
        for (int i = 0; i < strs.Length; i++)
        {
            // Plain substring replace: every occurrence in a line is swapped, in any field.
            if (strs[i].IndexOf(oldId) >= 0)
            {
                strs[i] = strs[i].Replace(oldId, newId);
            }
        }

        // Every listed file is written back, even when no line changed.
        File.WriteAllLines(path, strs);

        MyDebug.Print(path + " 完成修改!");
    }

    /// <summary>
    /// 获取指定文件夹下，指定后缀的文件
    /// </summary>
    /// <param name="fullDir">要搜索的根文件夹</param>
    /// <param name="suffix">后缀 传null返回该文件夹下所有文件</param>
    /// <returns>目标文件名列表（带有相对路径）</returns>
    public static List<string> GetAllFilesInFolder(string fullDir, params string[] suffix)
    {
        // Returns null when the folder is missing and an empty list when nothing matches. A null
        // or empty suffix array keeps every file.
        if (Directory.Exists(fullDir))
        {
            if (!fullDir.EndsWith("/"))
            {
                fullDir += "/";
            }

            List<string> list = new List<string>();

            FileInfo[] files = new DirectoryInfo(fullDir).GetFiles("*", SearchOption.AllDirectories);

            FileInfo curFile = null;
            string curFileName = null;
            string curFilePath = null;
            string fliterStr = fullDir;
            // fullDir has just been given a trailing "/", so this removes it again to split the
            // root into its segments.
            if (fullDir.EndsWith("/"))
            {
                fliterStr = fullDir.Substring(0, fullDir.Length - 1);
            }
            string[] preFlags = fliterStr.SplitToArray("/");
            string preFlag = preFlags[preFlags.Length - 1];
            string relativeDir = null;
            List<string> subDirList = new List<string>();
            string[] dirArr;

            for (int i = 0; i < files.Length; i++)
            {
                curFile = files[i];
                curFileName = curFile.Name;

                if (!suffix.IsEmpty())
                {
                    bool hasSuffix = false;
                    for (int j = 0; j < suffix.Length; j++)
                    {
                        if (curFileName.EndsWith(suffix[j]))
                        {
                            hasSuffix = true;
                            break;
                        }
                    }
                    if (!hasSuffix)
                    {
                        continue;
                    }
                }

                subDirList.Clear();
                curFilePath = curFile.DirectoryName;
                // Splits the file's folder on backslashes, or on "/" when no backslash is present.
                dirArr = curFilePath.SplitToArray(@"\");
                if (dirArr.Length == 1)
                {
                    dirArr = curFilePath.SplitToArray(@"/");
                }
                relativeDir = null;

                for (int j = 0; j < dirArr.Length; j++)
                {
                    // Finds the segment equal to the root's last segment and checks that the
                    // segments before it match the root's earlier segments. For example, root
                    // "Assets/Prefabs" and folder "C:\proj\Assets\Prefabs\UI" match at "Prefabs",
                    // which yields "Assets/Prefabs/UI/".
                    if (dirArr[j] == preFlag)
                    {
                        bool find = true;
                        for (int k = 1; k < preFlags.Length; k++)
                        {
                            if (dirArr[j - k] != preFlags[preFlags.Length - 1 - k])
                            {
                                find = false;
                                break;
                            }
                        }

                        if (find)
                        {
                            relativeDir = fullDir;
                            for (int k = j + 1; k < dirArr.Length; k++)
                            {
                                subDirList.Add(dirArr[k]);
                                relativeDir += dirArr[k];
                                relativeDir += "/";
                            }
                            break;
                        }
                    }
                }
                // When the root cannot be matched inside the folder path, the absolute path is
                // used instead.
                string fullFileName = relativeDir == null ? curFile.FullName : relativeDir + curFileName;

                list.Add(fullFileName);
            }

            return list;
        }

        return null;
    }
}

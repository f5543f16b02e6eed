/*
 * Shows a reset confirmation popup built on BasePopUp. OnClickBtn(1) clears saved character data
 * from PlayerPrefs, resets the default-model flags, drops the SQLite tables of levels flagged as
 * having one, rebuilds ModelConfig and reports "reset". Any other value only reports "close". In
 * both cases both buttons are disabled and the popup closes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ResetController : BasePopUp
{
    public GameObject btn;
    public GameObject closeBtn;

    public Text title;
    public Text info;
    public Text btnText;

    public Action<int> callback;

    int index;

    /// <summary>
    /// Base setup runs first; the texts and font sizes are replaced only when the app is in
    /// Chinese.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
		if (MainAppUtil.Instance.IsChinese)
		{
            info.font = MainAppUtil.Instance.m_ChineseFont;
			title.text = "重置公主小镇";
			info.text = "所有角色将被重置到原始状态";
			btnText.text = "重置";

            title.fontSize = 80;
            info.fontSize = 60;
            btnText.fontSize = 70;
        }
	}

    public void OnClickBtn(int idx)
    {
        // Both buttons are disabled before any work, so a second tap cannot run the reset or Close
        // again.
        btn.GetComponent<Button>().enabled = false;
        closeBtn.GetComponent<Button>().enabled = false;


        index = idx;
        if (index == 1)
        {
            // Clears fixed ranges of 30 created-model slots with 70 part keys each; keys beyond
            // these bounds are left as they are.
            for (int i = 0; i < 30; i++)
            {
                PlayerPrefs.SetString("create_model_" + i.ToString() + "_age","");
                PlayerPrefs.SetInt("create_model_" + i.ToString() + "_room", 0);

                for (int j = 0; j < 70; j++)
                {
                    PlayerPrefs.DeleteKey("create_model_" + i.ToString() + "_" + j.ToString() + "_index");
                    PlayerPrefs.DeleteKey("create_model_" + i.ToString() + "_" + j.ToString());
                }
            }


            for (int i = 0; i < ModelConfig.Instance.modelList.Count; i++)
            {
                PlayerPrefsX.SetBool("default_model_save" + i.ToString(), false);

                PlayerPrefs.SetInt("default_model_" + i.ToString() + "_emotion", 0);
                PlayerPrefs.SetInt("default_model_" + i.ToString() + "_anim", 0);
            }

            // Level names are 1-based, so appList index 0 maps to "Level1". A table is deleted,
            // and its "_table" flag cleared, only when that flag is 1.
            for (int i = 0; i < MainAppUtil.Instance.detailConfig.appList.Length; i++)
            {
                string sceneName = "Level" + (i+1).ToString();
                if (PlayerPrefs.GetInt(sceneName + "_table", 0) == 1)
                {
                    PlayerPrefs.SetInt(sceneName + "_table", 0);
                    SQLiteExtension.SQLite.Instance.DeleteTable(sceneName);
                }
            }

            // The list is emptied before Init, so Init runs on an empty model list after the saved
            // data has been reset.
            ModelConfig.Instance.modelList.Clear();
            ModelConfig.Instance.Init();



            AnalyticsManager.SendEvent("reset_choose", new System.Collections.Generic.Dictionary<string, string>()
            {
                { "button","reset" }
            });
        }
        else
        {
            AnalyticsManager.SendEvent("reset_choose", new System.Collections.Generic.Dictionary<string, string>()
            {
                { "button","close" }
            });
        }

        Close();
    }
}

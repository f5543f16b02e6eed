// Stand-in for the remote-config service: no remote value is ever fetched, so each getter answers null and the callers keep their defaults.
using System;

public class RemoteConfigManager
{
    public CommonKey GetCommonValue() { return null; }
    public CommonKey1 GetCommonValue1() { return null; }
    public subscription_remote GetRemoteSubscription() { return null; }

    [Serializable]
    public class CommonKey
    {
        public CloseBtn[] CloseBtns;
        public bool RemoveSubscription;
    }

    [Serializable]
    public class CloseBtn
    {
        public string closeBtnColor = "";
        public float closeBtnScale;
    }

    [Serializable]
    public class CommonKey1
    {
        public string subscription_random = "";
        public string subscription_creative = "";
        public int subscription_style;
        public string iap_type = "";
    }

    [Serializable]
    public class subscription_remote
    {
        public string subscription_id = "";
    }
}

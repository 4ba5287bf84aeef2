// Stands in for the ShareSDK plug-in (cn.sharesdk.unity3d.ShareSDK) and its SMS billing calls: no sharing or billing service is here, so every share and every purchase is answered as failed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
        // The billing result code sent for a purchase that was not paid (none of UnicomCode's paid codes).
        const int PayFailed = 3;

        static string callbackObjectName;
        static string appKey;
        static Dictionary<PlatformType, Hashtable> platformConfigs = new Dictionary<PlatformType, Hashtable>();

        public static void setCallbackObjectName(string objectName)
        {
            callbackObjectName = objectName;
        }

        public static void open(string appKey)
        {
            ShareSDK.appKey = appKey;
            Debug.Log("ShareSDK: open " + appKey);
        }

        public static void close()
        {
            Debug.Log("ShareSDK: close " + appKey);
            appKey = null;
            platformConfigs.Clear();
        }

        public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
        {
            platformConfigs[type] = configInfo;
        }

        // No sharing service is here: the handler is told at once that the share failed.
        public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Debug.Log("ShareSDK: share to " + type + ": " + MiniJSON_S.jsonEncode(content));
            Hashtable error = new Hashtable();
            error["error_code"] = -1;
            error["error_msg"] = "no sharing service is available";
            if (resultHandler != null)
            {
                resultHandler(ResponseState.Fail, type, null, error, true);
            }
        }

        // Billing set-up: the results of later purchases go to the object of this name.
        public static void Init(string appId, string appKey, string callbackObjectName)
        {
            ShareSDK.callbackObjectName = callbackObjectName;
            Debug.Log("ShareSDK: billing init " + appId + ", results to " + callbackObjectName);
        }

        // Nothing can be paid here: the callback object gets OnPayResult with a failed result, in the
        // JSON form the game reads (type, result, paycode, des).
        public static void Billing(string payCode, int num)
        {
            Debug.Log("ShareSDK: billing " + payCode + " x" + num);
            if (string.IsNullOrEmpty(callbackObjectName))
            {
                Debug.Log("ShareSDK: billing has no callback object");
                return;
            }
            Dictionary<string, object> result = new Dictionary<string, object>();
            result["type"] = (int)SMSPlatform.UNICOM;
            result["result"] = PayFailed;
            result["paycode"] = payCode;
            result["des"] = "no billing service is available";
            GameObject receiver = GameObject.Find(callbackObjectName);
            receiver.SendMessage("OnPayResult", MiniJSON.Json.Serialize(result), SendMessageOptions.DontRequireReceiver);
        }
    }

    public enum PlatformType
    {
        QZone,
        WeChat,
        WeChatMoments,
        QQ,
        WeChatFavorite,
        Any
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }

    public enum ContentType
    {
        News = 2
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public class MiniJSON_S
    {
        public static string jsonEncode(object json)
        {
            return MiniJSON.Json.Serialize(json);
        }
    }
}

public enum SMSPlatform
{
    UNKNOWN = 0,
    UNICOM = 1,
    UNICOM_WO = 2,
    TELECOM_PRECHARGE_SMS = 3
}

public enum UnicomCode
{
    FINISHED = 0,
    SMS_OK = 1,
    PURCHASE_TRAN_FINISHED = 2
}

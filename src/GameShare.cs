/*
 * Sets up the ShareSDK plugin and handles what it reports back. Start registers this component as
 * Global.g_Share, points SDK callbacks at the "UI Root" object, opens the SDK and stores app
 * credentials for QQ Zone, the three WeChat targets and QQ. Share builds a news-type content table
 * and opens the SDK's share view, with ShareResultHandler as the reply delegate. The result
 * handlers print JSON on success and the error code and message on failure. initmmpay and
 * mmbilling pass straight through to the SDK's init and billing calls, and OnPayResult parses a
 * JSON payment result and credits recharge currency for successful Unicom purchases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using MiniJSON;
using cn.sharesdk.unity3d;

public class GameShare : MonoBehaviour
{
	private static Dictionary<string, int> da;
	// Use this for initialization
	void Start () 
	{
		// Other code reaches this instance through Global.g_Share, which is only set once this
		// Start has run.
		Global.g_Share = this;
        // The SDK delivers its results to the object with this name, so renaming the UI Root
        // object in the scene cuts off the callbacks.
        ShareSDK.setCallbackObjectName ("UI Root");  //设置返回的回调对象，请确保这里的 "GameObject" 是当前场景中确实存在的一个 GameObject
		ShareSDK.open ("YOUR_SHARESDK_APP_KEY");

		//设置QQ空间
		Hashtable tencentConf = new Hashtable (); 
		tencentConf.Add ("app_id", "YOUR_QZONE_APP_ID");
		tencentConf.Add("app_key", "YOUR_QZONE_APP_KEY");
		ShareSDK.setPlatformConfig(PlatformType.QZone, tencentConf);

		//设置微信
		Hashtable weixinConf = new Hashtable (); 
		// One table is passed for all three WeChat targets, so they share a single app id.
		weixinConf.Add ("app_id", "YOUR_WECHAT_APP_ID");
		ShareSDK.setPlatformConfig(PlatformType.WeChat, weixinConf);
		ShareSDK.setPlatformConfig(PlatformType.WeChatMoments, weixinConf);
		ShareSDK.setPlatformConfig(PlatformType.WeChatFavorite, weixinConf);

		//设置QQ
		Hashtable qqConf = new Hashtable (); 
		qqConf.Add ("app_id", "YOUR_QQ_APP_ID");
		ShareSDK.setPlatformConfig(PlatformType.QQ, qqConf);
	
	}
	
	void Update()
	{

	}	


	public void Share()
	{
        Global.Log("Share   ----------- share sdk");

		Hashtable content = new Hashtable ();
		content ["content"] = "全球只有4000人通关的游戏，智商达到240才有机会见到最终关卡。快来试试吧！";
		content ["image"] = "http://203.0.113.1/download/sm_ch.jpg";
		content ["title"] = "抢钱达人";
		content ["description"] = "抢钱达人";
		content ["url"] = "http://203.0.113.1/page/index.html";
		// The content type is passed as the enum's integer value converted to a string, not as the
		// enum itself.
		content ["type"] = Convert.ToString(((int) ContentType.News));
		// The result arrives later through this delegate, not as a return value of the call below.
		ShareResultEvent resultEvent = new ShareResultEvent (ShareResultHandler);
		// PlatformType.Any asks the SDK to show its own list of platforms instead of sharing to
		// one fixed target.
		ShareSDK.showShareView (PlatformType.Any, content, resultEvent);
	}
	
	void AuthResultHandler(ResponseState state , PlatformType type , Hashtable error)
	{
		if (state == ResponseState.Success)
		{
			print ("success !");
		}
		else if(state == ResponseState.Fail)
		{
			print ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
		}
		else if(state == ResponseState.Cancel)
		{
			print ("cancel !");
		}
		
	}
	
	void GetUserInfoResultHandler(ResponseState state , PlatformType type , Hashtable user, Hashtable error)
	{
		if (state == ResponseState.Success)
		{
			print ("get user result :");
			print (MiniJSON_S.jsonEncode(user));
			
		}
		else if(state == ResponseState.Fail)
		{
			print ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
		}
		else if(state == ResponseState.Cancel)
		{
			print ("cancel !");
		}

	}
	
	/// <summary>
	/// Success prints the returned shareInfo as JSON, Fail reads error_code and error_msg from the
	/// error table, and Cancel only logs. Any other state does nothing, and the end flag is not
	/// read.
	/// </summary>
	void ShareResultHandler(ResponseState state , PlatformType type , Hashtable shareInfo, Hashtable error, bool end)
	{
		if (state == ResponseState.Success)
		{
			print ("share result :");
			print (MiniJSON_S.jsonEncode(shareInfo));
		}
		else if(state == ResponseState.Fail)
		{
			print ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
		}
		else if(state == ResponseState.Cancel)
		{
			print ("cancel !");
		}

	}
	
	void GetFriendsResultHandler(ResponseState state , PlatformType type , ArrayList friends, Hashtable error)
	{
		if (state == ResponseState.Success)
		{
			print ("share result :");
			print (MiniJSON_S.jsonEncode(friends));

		}
		else if(state == ResponseState.Fail)
		{
			print ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
		}
		else if(state == ResponseState.Cancel)
		{
			print ("cancel !");
		}
	}
	
	void GetTokenResultHandler(ResponseState state , PlatformType type , Hashtable credential, Hashtable error)
	{
		if (state == ResponseState.Success)
		{
			print ("share result :");
			print (MiniJSON_S.jsonEncode(credential));
		}
		else if(state == ResponseState.Fail)
		{
			print ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
		}
		else if(state == ResponseState.Cancel)
		{
			print ("cancel !");
		}
		
	}


    /// <summary>
    /// Both SDK calls here are skipped in the macOS and Windows editors, so initialization and
    /// billing only reach the SDK in player builds.
    /// </summary>
    public void initmmpay(string AppID, string AppKey, string gameObject)
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            Global.Log("=========================initmmpay begin=============================");

            ShareSDK.Init(AppID, AppKey, gameObject);

            Global.Log("=========================initmmpay end=============================");
        }
        
    }

    /// <summary>
    /// PayCode and num are forwarded unchanged, and the same editor check applies, so billing can
    /// only be exercised on a device build.
    /// </summary>
    public void mmbilling(string PayCode, int num)
    {
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            Global.Log("=========================mmbilling begin=============================");

            ShareSDK.Billing(PayCode, num);

            Global.Log("=========================mmbilling end=============================");

        }
    }

    private void OnDebug(string strDebugInfo)
    {
        Global.Log("OnDebug" + strDebugInfo);
    }

    //支付/订购成功回调
    private void OnPayResult(string strResult)
    {
        // strResult must be a JSON object with type, result and paycode keys, and with des on
        // failure. type and result go through ToString and then ToInt32, so either numbers or
        // numeric strings are accepted.
        Global.Log("OnPayResult::" + strResult);
        IDictionary dict = MiniJSON.Json.Deserialize(strResult) as Dictionary<string, object>;

        int type = System.Convert.ToInt32(dict["type"].ToString());
        int result = System.Convert.ToInt32(dict["result"].ToString());
        string paycode = dict["paycode"].ToString();

        // type selects the carrier channel. Only UNICOM does any work, and every other value is
        // ignored.
        switch(type)
        {
            case (int)SMSPlatform.UNKNOWN:
                break;
            case (int)SMSPlatform.UNICOM:

                #region USELESS-WORK
                // FINISHED, SMS_OK and PURCHASE_TRAN_FINISHED all count as success. Any other
                // result code logs the des field as a failure.
                switch (result)
                {
                    case (int)UnicomCode.FINISHED:
                    case (int)UnicomCode.SMS_OK:
                    case (int)UnicomCode.PURCHASE_TRAN_FINISHED:
                        {
                            Global.Log("支付成功，可以发钱了");

                                int idx = 1;
                                // Maps the paycode to a shop slot from 1 to 6. For example,
                                // "30000913157004" gives idx 4 and the item name "ios_4". A
                                // paycode that is not listed keeps idx 1.
                                switch (paycode)
                                {
                                    case "30000913157001": idx = 1; break;
                                    case "30000913157002": idx = 2; break;
                                    case "30000913157003": idx = 3; break;
                                    case "30000913157004": idx = 4; break;
                                    case "30000913157005": idx = 5; break;
                                    case "30000913157006": idx = 6; break;
                                }

                                string item_name = "ios_" + idx;
                                CChongZhiItem cz_item = CShopManger.i.GetSysCZItem(item_name);
                                // If the shop has no item with that name, nothing is credited,
                                // even though success was already logged above.
                                if (cz_item != null)
                                {
                                    // The item's amount is added to the recharge balance and saved
                                    // before the main window's money display is refreshed, so the
                                    // saved value already includes the credit.
                                    Global.g_UserData.CZMoeny += cz_item._nItemNum;
                                    Global.g_UserData.SaveData();
                                    Global.g_MainUI.GetwinMain().UpdateRMBMoney();
                                }
                        }
                        break;
                    default:
                        Global.Log("支付失败:" + dict["des"].ToString());
                        break;
                }
                #endregion

                break;
            case (int)SMSPlatform.UNICOM_WO:
                break;
            case (int)SMSPlatform.TELECOM_PRECHARGE_SMS:
                break;
            default:
                break;
        }
	}
}

/*
 * Wraps a platform SDK object in a Unity component. Start creates an Android SDK instance, sets
 * its platform id and initializes it. The public methods then forward login, logout, payment, ad,
 * analytics and exit requests to that instance. Most of them return silently while the SDK is
 * unset, but ShowToast, UmengSDK, UmengEventSDK, BirdSDK and the result handlers use it directly
 * and need Start to have run. The handlers store login and platform data on the SDK, settle
 * payments or route ad rewards by index.
 */
using UnityEngine;
using UnityEngine.UI;
public class SDKManager: MonoBehaviour
{

    /// <summary>
    /// Gates AddResult: when false, no status message is recorded at all.
    /// </summary>
    public static bool bIsTest = true;

    /// <summary>
    /// Holds only the latest non-empty status message; each recorded result replaces it rather than
    /// appending.
    /// </summary>
    private static string m_showText = " ";
    /// <summary>
    /// Static and shared by every instance; null until Start runs, which is why most forwarding
    /// methods check it first.
    /// </summary>
    static SDKBase sdk;

    #region 调用SDK方法
    /// <summary>
    /// Awake assigns this, so with several components the last one to wake wins; the public setter
    /// can also replace it.
    /// </summary>
    static private SDKManager _instance;
    /// <summary>
    /// Chooses which game manager OnKAD rewards: 0 to 3 map to four managers, and any other value
    /// does nothing.
    /// </summary>
    public int index;
    public static SDKManager Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    public int GetPlatformId()
    {
        if (sdk != null)
        {
            // The SDK is queried twice, once for the message and once for the return value;
            // without an SDK the result is 0.
            AddResult("GetPlatformId: " + sdk.GetPlatformId() + "---");
            return sdk.GetPlatformId();
        }
        else
            return 0;
    }

    public string GetUID()
    {
        if (sdk != null)
        {
            // Without an SDK an empty string is returned instead of a uid.
            AddResult("GetUID: " + sdk.GetUid() + "---");
            return sdk.GetUid();
        }
        else
            return "";
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Runs after Awake, so Instance is already set when the SDK is created and initialized.
        sdk = new SDKForAndroid();
		sdk.SetPlatformId(sdk.PLAYFORM_ANDROID);
		SDKInit();
    }

    public SDKBase getSDK()
    {
        return sdk;
    }
    #endregion

    #region sdk相关接口方法
    public static void SDKInit()
    {
        if (sdk == null)
            return;

        AddResult("SDKInit");

        sdk.Init();
    }

    public void SDKLogin()
    {
        if (sdk == null)
            return;

        AddResult("SDKLogin");

        sdk.Login();
    }

    public void SDKLogout()
    {
        if (sdk == null)
            return;

        AddResult("SDKLogout");

        sdk.Logout();
    }

    public void SDKMoreGame()
    {
        if (sdk == null)
            return;

        AddResult("SDKMoreGame");

        sdk.SDKMoreGame();
    }

    public void ShowToast(string talk)
    {
        sdk.ShowToast(talk);
    }

    public void UmengSDK(int level)
    {
        sdk.UmengSDK(level);    
    }

    public void UmengEventSDK(string eventID, string times)
    {
        sdk.UmengEventSDK(eventID, times);
    }

    public void BirdSDK(int ID)
    {
        sdk.BirdSDK(ID);
    }

    public void SDKExit()
    {
        if (sdk == null)
            return;

        AddResult("SDKExit");

        sdk.SDKExit();
    }

    public void SDKAD(int id)
    {
        if (sdk == null)
        {
            return;
        }
        // The id is kept on the SDK and also sent as text, for example 3 becomes "3".
        sdk.adIndex = id;
        AddResult("SDKAD");
        Debug.Log("==SDKAD==");
        sdk.showAdReward(id + "");
    }

    public void SDBanner()
    {
        if (sdk == null)
        {
            return;
        }
        AddResult("SDBanner");
        sdk.showbannerReward();
    }

    public void SDFull()
    {
        if (sdk == null)
        {
            return;
        }
        AddResult("SDFull");
        sdk.showFullReward();
    }

    public void SDInteraction()
    {
        if (sdk == null)
        {
            return;
        }
        AddResult("SDInteraction");
        sdk.showInteractionReward();
    }


    public void SDKPay(int Count, string Amount)
    {
        if (sdk == null)
            return;

        AddResult("SDKPay");
        Debug.Log("调用微信支付unity");
        sdk.Pay(Count, Amount);
    }

    public void SDKLoginGame(string uid, string sid)
    {
        if (sdk == null)
            return;

        AddResult("SDKLoginGame");

        sdk.LoginGame(uid, sid);
    }

    public void SDKCreateRole(string uid, string sid, string roleId, string roleName)
    {
        if (sdk == null)
            return;

        AddResult("SDKCreateRole");

        sdk.CreateRole(uid, sid, roleId, roleName);
    }
    #endregion

    #region sdk初始化
    public void OnSDKInit(string result)
    {
        AddResult(result);
        // The whole result string is passed on as the platform id.
        sdk.SetPlatformId(result);
    }
    #endregion

    #region 登陆回调
    public void OnSDKLogin(string result)
    {
        AddResult(result);
        // The uid is the second field, for example "ok|12345" stores "12345"; a result with no '|'
        // leaves the uid unchanged, and a null result throws here.
        string[] results = result.Split('|');
        if (results.Length > 1)
        {
            string uid = results[1];
            sdk.SetUid(uid);
        }
    }
    #endregion

    #region 登出回调
    public void OnSDKLogout(string result)
    {
        AddResult(result);
    }
    #endregion

    #region 充值回调
    public void OnSDKPay(string result)
    {
        AddResult(result);
    }
    #endregion

    #region 游戏登录业务
    public void OnSDKLoginGame(string result)
    {
        AddResult(result);
    }
    #endregion

    #region 角色创建业务
    public void OnSDKCreateRole(string result)
    {
        AddResult(result);
    }

    #endregion

    private static void AddResult(string result)
    {
        // Nothing is recorded unless the test flag is on; null or empty input keeps the previous
        // message.
        if (bIsTest)
        {
            if (!string.IsNullOrEmpty(result))
            {
                m_showText = result;
            }
        }
    }
    //支付成功
    public void PaySuccess()
    {
        // Reports the SDK's current payIndex back to it, so that value must belong to the payment
        // being settled.
        Debug.Log("计费回调::"+sdk.payIndex);
        sdk.PaySuccess(sdk.payIndex);
    }
    //支付失败
    public void PayFail()
    {
        // Like PaySuccess, this relies on the SDK's current payIndex.
        sdk.PayFail(sdk.payIndex);
    }
    //看广告成功的回调
    public void LookAdSuccess()
    { 
        Debug.Log("::LookAdSuccess::");
        sdk.GetReward();
    }

    public void openOverPanel()
    {
        
    }
    public void OnpaySuccess()
    {
        
    }
    public void OnKAD()
    {
        // index must be set before this runs; each case calls a different manager's singleton,
        // which must exist.
        switch (index)
        {
            case 0:
                OneEndlessGameManager.Instance.resurrection();
                break;
            case 1:
                GaintGameManager.Instance.WatchVideo();
                break;
            case 2:
                CharacterSelectManager.Instance.watchVideo();
                break;
            case 3:
                StartController.Instance.watchVideo();
                break;
            default:
                break;
        }
    }

    public void OnFull()
    {
        // Ignores index and always goes to the same manager.
        GaintGameManager.Instance.watchTv();
    }
}

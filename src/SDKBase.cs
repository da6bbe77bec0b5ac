/// <summary>
/// Base of the platform SDK bridge. Each platform overrides the calls it supports; the rest do
/// nothing. The game's reactions to the SDK's answers (GetReward, PaySuccess, PayFail) live here.
/// </summary>
public class SDKBase
{
    public int PLAYFORM_ANDROID = 1;
    public int adIndex;
    public int payIndex;

    private int platformId;
    private string uid = "";

    public int GetPlatformId()
    {
        return platformId;
    }

    public void SetPlatformId(int id)
    {
        platformId = id;
    }

    /// <summary>
    /// Takes the id from the SDK's init answer; an answer that is not a number keeps the old id.
    /// </summary>
    public void SetPlatformId(string id)
    {
        int n;
        if (int.TryParse(id, out n))
        {
            platformId = n;
        }
    }

    public string GetUid()
    {
        return uid;
    }

    public void SetUid(string id)
    {
        uid = id;
    }

    public virtual void Init() { }
    public virtual void Login() { }
    public virtual void Logout() { }
    public virtual void SDKMoreGame() { }
    public virtual void ShowToast(string talk) { }
    public virtual void UmengSDK(int level) { }
    public virtual void UmengEventSDK(string eventID, string times) { }
    public virtual void BirdSDK(int ID) { }
    public virtual void SDKExit() { }
    public virtual void showAdReward(string id) { }
    public virtual void showbannerReward() { }
    public virtual void showFullReward() { }
    public virtual void showInteractionReward() { }
    public virtual void Pay(int count, string amount) { }
    public virtual void LoginGame(string uid, string sid) { }
    public virtual void CreateRole(string uid, string sid, string roleId, string roleName) { }

    /// <summary>
    /// A rewarded video was watched to the end: SDKManager hands out the reward for its index.
    /// </summary>
    public void GetReward()
    {
        SDKManager.Instance.OnKAD();
    }

    public void PaySuccess(int payIndex)
    {
    }

    public void PayFail(int payIndex)
    {
        ShowToast("支付失败");
    }
}

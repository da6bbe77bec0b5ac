// Plain stand-in for the phone's ad, pay and sign-in SDK (outside code, not the game's own).
// A rewarded video and a full-screen ad report back at once as watched; pay always answers
// unpaid; sign-in signs nobody in. Everything else does nothing.
using UnityEngine;

public class SDKForAndroid : SDKBase
{
    public override void Login()
    {
        SDKManager.Instance.OnSDKLogin("fail");
    }

    public override void ShowToast(string talk)
    {
        Debug.Log(talk);
    }

    public override void showAdReward(string id)
    {
        SDKManager.Instance.LookAdSuccess();
    }

    public override void showFullReward()
    {
        SDKManager.Instance.OnFull();
    }

    public override void Pay(int count, string amount)
    {
        payIndex = count;
        SDKManager.Instance.PayFail();
    }
}

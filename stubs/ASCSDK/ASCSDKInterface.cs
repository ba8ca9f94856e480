// Stand-in for the ASCSDK ads, billing, share and rating SDK: a video is always ready, nothing is paid.
using System.Collections.Generic;
using UnityEngine;

public delegate void VideoCallBack(CallBackStatus status);
public delegate void PayCallBack(CallBackStatus status, int productId);

public class PayPoint
{
    public int Price;
    public int Quantity;
}

public class ShareParams
{
    public string title, titleUrl, sourceName, sourceUrl, content, url, imgUrl, notifyIconText, comment;
    public bool dialogMode;
    public int notifyIcon;
}

public class ASCSDKInterface
{
    static ASCSDKInterface instance;
    public static ASCSDKInterface Instance { get { return instance ?? (instance = new ASCSDKInterface()); } }

    public VideoCallBack OnVideoCallBack;
    public PayCallBack OnPayCallBack;
    public List<PayPoint> PointConfig = new List<PayPoint>();
    public bool Paid; // the stand-in answers unpaid; only a test's own call sets this

    public bool GetVideoFlag() { return true; }
    public bool GetRateFlag() { return true; }
    public bool GetIntersFlag() { return false; }

    // The video plays to its end: OnFinish on the next frame.
    public void ShowVideo()
    {
        Host.Print("SDK: ShowVideo");
        Host.Later(() => { if (OnVideoCallBack != null) OnVideoCallBack(CallBackStatus.OnFinish); });
    }

    public void Pay(int productId, int price, string productName)
    {
        CallBackStatus status = Paid ? CallBackStatus.SUCCEED : CallBackStatus.FAILURE;
        Host.Print("SDK: Pay " + productId + " " + price + " " + productName + " -> " + status);
        Host.Later(() => { if (OnPayCallBack != null) OnPayCallBack(status, productId); });
    }

    public void Evaluation() { Host.Print("SDK: Evaluation"); }
    public void ShowInters() { Host.Print("SDK: ShowInters"); }
    public void Share(ShareParams p) { Host.Print("SDK: Share " + p.title); }
    public void SubmitGameData(int type) { Host.Print("SDK: SubmitGameData " + type); }

    public void SDKExit()
    {
        Host.Print("SDK: SDKExit");
        Application.Quit();
    }
}

/// <summary>
/// Result handed to pay callbacks; UI_Store grants diamonds only on SUCCEED.
/// </summary>
public enum CallBackStatus
{
    SUCCEED = 0,//成功
    FAILURE = 1,//失败
    OnFinish = 2,//视频播放完成
}

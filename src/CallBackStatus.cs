public enum CallBackStatus
{
    SUCCEED = 0,//成功
    FAILURE = 1,//失败
}

namespace IAPTool
{
    /// <summary>
    /// 通知某路收到BootCE、某路熔丝操作成功 等
    /// </summary>
    /// <param name="str1">CEx ，CEx表示第x路Boot，第9路表示多路任意一路</param>
    /// <param name="str2"> ："OK"表示成功，其他为失败原因</param>
    /// <returns>返回true表示处理成功</returns>
    public delegate bool Callbackstr(string str1, string str2);
}

/// <summary>
/// User-facing Chinese message strings, held as compile-time constants, for login prompts, network
/// errors, downloads blocked on carrier data, and purchase results.
/// </summary>
public static class Constants
{
    public const string LoginForDownload = "登录后下载更多精彩内容";
    public const string LoginForBuy = "请先登录再购买哦~";
    public const string NetworkError = "网络不给力，请稍后再试~";
    public const string NetworkForbiddenOnCarrierDataNetwork = "您已禁止使用数据流量下载";
    public const string BuySuccess = "购买成功";
    public const string BuyFailed = "购买失败";
    public const string BuyDuplicated = "已经购买";
    public const string BuyNotEnoughMoney = "余额不足，快去充值吧~";
}

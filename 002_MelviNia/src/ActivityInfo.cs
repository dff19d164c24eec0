public class ActivityInfo
{
    public ActivityInfo()
    {
        IsAutoGive = false;
        isGot = false;
    }

    public int ID { get; set; }
    public string Name { get; set; }
    public string Describe { get; set; }
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public bool IsAutoGive { get; set; }
    public string CurrencyName { get; set; }
    public int CurrencyID { get; set; }
    public int Amount { get; set; }
    public bool isGot { get; set; }    
    //是否是可以显示的 
    public string Plaforms { get; set; }

    /// <summary>
    /// Shown on every platform when Plaforms is empty or contains "0"; otherwise shown only when
    /// the current platform's numeric ID appears in the string.
    /// </summary>
    public bool CheckCanView(IAPPlatformID curPlatform)
    {
        int platform = (int)curPlatform;
        if (string.Empty == Plaforms || Plaforms.IndexOf("0") != -1 || Plaforms.IndexOf(platform + string.Empty) != -1)
        {
            return true;
        }
       
        return false;
    }
}

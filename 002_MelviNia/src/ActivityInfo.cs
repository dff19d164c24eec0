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
    /// Shown on every platform when Plaforms is empty or lists 0; otherwise shown only when the
    /// current platform's numeric ID is one of the numbers listed.
    /// </summary>
    public bool CheckCanView(IAPPlatformID curPlatform)
    {
        int platform = (int)curPlatform;
        string[] ids = System.Text.RegularExpressions.Regex.Split(Plaforms, "[^0-9]+");
        if (string.Empty == Plaforms || System.Array.IndexOf(ids, "0") != -1 || System.Array.IndexOf(ids, platform + string.Empty) != -1)
        {
            return true;
        }
       
        return false;
    }
}

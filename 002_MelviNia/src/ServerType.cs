/// <summary>
/// The five server kinds: development, testing, live, and China live and test.
/// </summary>
public enum ServerType
{
	Development,
	Testing,
	Live,
	ChinaLive,
	ChinaTest
}

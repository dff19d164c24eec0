// Stand-in for the GameAnalytics Unity SDK (GA.API): events are recorded in memory, nothing is sent.
using System.Collections.Generic;

public static class GA
{
	public static class API
	{
		public static readonly DesignEvents Design = new DesignEvents();
		public static readonly BusinessEvents Business = new BusinessEvents();
	}

	/// <summary>Every event recorded, e.g. "design:Shop:Open" or "business:Gold:USD:99".</summary>
	public static readonly List<string> Recorded = new List<string>();

	public class DesignEvents
	{
		public void NewEvent(string eventName)
		{
			Recorded.Add("design:" + eventName);
		}

		public void NewEvent(string eventName, float eventValue)
		{
			Recorded.Add("design:" + eventName + ":" + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public class BusinessEvents
	{
		public void NewEvent(string eventName, string currency, int amount)
		{
			Recorded.Add("business:" + eventName + ":" + currency + ":" + amount);
		}
	}
}

/*
 * Builds colon-separated GameAnalytics event names from game actions and sends them, as Design
 * events for most actions and as Business events for purchases. Match events get their fields
 * appended from a property dictionary. Purchase prices are parsed from text and turned into an
 * integer amount of at least 1. TrackOnlyIfExpired keeps a timestamp for each event name in
 * LocalStorage and refreshes it once more than the given number of hours has passed.
 */
using System;
using UnityEngine;
using MelviNia.GameSimulation;
using System.Collections.Generic;

public static class MetricHelpers
{
	public static void TutorialStep(string stepIdAndState)
	{
		TrackToGameAnalytics("Tutorial Event Executed:Name:" + stepIdAndState);
	}
	
	public static void StatUpgrade(SkillType statType, int newLevel)
	{
		TrackToGameAnalytics("Stat Upgraded:Stat Id:" + statType.ToString() + ":Stat Level:" + newLevel);
	}
	
	public static void PlayerLevelUp(int newLevel)
	{
		TrackToGameAnalytics("Player Levelep-Up:Player Level:" + newLevel);
	}
	
	public static void MatchPlayed(Dictionary<string, object> props)
	{
		// The match event carries a value of 1 per match, and its name varies with the fields that
		// MatchDataToGA appends.
		TrackToGameAnalytics("Match Played" + MatchDataToGA(props), 1);
	}
	
	/// <summary>
	/// Only keys that are present are added, in this fixed order. An empty dictionary leaves the
	/// event as "Match Played", and only Result = Win gives "Match Played:Result:Win".
	/// </summary>
	private static string MatchDataToGA(Dictionary<string, object> props)
	{
		string values = string.Empty;
		
		values += CheckIntoTheDictionary(props, "Match Type");
		values += CheckIntoTheDictionary(props, "Match Description");
		values += CheckIntoTheDictionary(props, "Result");
		values += CheckIntoTheDictionary(props, "Sponsor Name");
		values += CheckIntoTheDictionary(props, "Campaign Id");
		
		return values;
	}
	
	private static string CheckIntoTheDictionary(Dictionary<string, object> props, string key)
	{
		string result = string.Empty;
		// A missing key adds nothing, so absent fields leave no empty ":Key:" segment in the event
		// name.
		if(props.ContainsKey(key))
			result += ":" + key + ":" + props[key].ToString();
		
		return result;
	}
	
	public static void FirstLoginToFacebook()
	{
		TrackToGameAnalytics("First Facebook Log-In");
	}
	
	public static void GearSelected(GearItem currentViewedItem)
	{
		TrackToGameAnalytics("Gear Selected:" + currentViewedItem.Product.productType.ToString() + ":" + currentViewedItem.Product.productId + ":" + currentViewedItem.Product.name);
	}
	
	public static void FirstAppLaunched()
	{
		TrackToGameAnalytics("First App Launched");
	}
	
	public static void TrackPageView(string sectionName)
	{
		TrackToGameAnalytics("Page Viewed:Section Name:" + sectionName);
	}
	
	public static void TrackPurchasedSucceded(string price, string productId, string currencyCode)
	{
		TrackToGameAnalytics("Microtransaction:" + Language.Get(productId), currencyCode, GetPriceByStringPrice(price));
	}
	
	public static void TrackPurchasedSucceded(Dictionary<string, object> parameters)
	{
	}
	
	private static int GetPriceByStringPrice(string price)
	{
		// float.Parse uses the current culture and throws FormatException on non-numeric text, so
		// the price string must already be a plain number.
		float priceFloat = float.Parse(price);
		int result = Helpers.ConvertMoneyToMinorMoney(priceFloat);
		// A converted amount of zero or below is raised to 1, so a Business event never carries a
		// non-positive price.
		return result > 0 ? result : 1;
	}
	
	public static void TrackItemPurchase(string type, string itemId)
	{
		TrackToGameAnalytics("Resource Purchased:Resource Type " + type + ":Resource Id " + itemId);
	}

	public static void TrackCampaignClick(string campaignName, string id)
	{
		TrackToGameAnalytics("Campaign Currency Clicked:" + campaignName + ":" + id);
	}
	
	public static void TrackCampaignRedeemed(string campaignName, string id)
	{
		TrackToGameAnalytics("Campaign Currency Redeemed:" + campaignName + ":" + id);
	}
	
	public static void ReportUserStatus(string eventName, int amount, int range)
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		
		props.Add("Amount", amount);
		
		if(range > 1)
		{
			string currentRange = string.Empty;
			// Integer division floors positive amounts into a bucket, e.g. amount 37 with range 10
			// gives 30 and the label "30-39". A range of 0 or 1 skips the bucket entirely.
			int result = (amount / range) * range;
			currentRange = result.ToString() + "-" + (result + range - 1).ToString();
			props.Add("Range", currentRange);
		}
		
		TrackToGameAnalytics(eventName, amount);
		// With 24 hours, the stored report date for this event name is refreshed at most about
		// once a day. The props dictionary is only passed along to that check.
		TrackOnlyIfExpired(eventName, props, 24);
	}
	
	public static void TrackSocialInteraction(string interactionType)
	{
		TrackToGameAnalytics("Social Interaction Performed:" + interactionType);
	}
	
	public static void TrackAppOpened (string openMode)
	{
		TrackToGameAnalytics("App Opened:Open Mode:" + openMode);
	}
	
	public static void TrackOnlyIfExpired(string eventName, String propName, object propValue, float expirationInHours)
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		props.Add(propName, propValue);
		// Wraps a single property in a dictionary and delegates to the dictionary overload.
		TrackOnlyIfExpired(eventName, props, expirationInHours);
	}
	
	public static void TrackOnlyIfExpired(string eventName, Dictionary<string, object> properties, float expirationInHours)
	{
		DateTime reportDate = LocalStorage.GetMetricsReportDate(eventName);
		
		// Local time is compared with the stored date. For example, a date stored 30 h ago with
		// expirationInHours 24 gives 30 > 24, so the date is reset to now.
		float elapsedTime = (float) (DateTime.Now - reportDate).TotalHours;
		
		if(elapsedTime > expirationInHours)
		{
			LocalStorage.SetMetricsReportDate(eventName);
		}
	}
	
	private static void TrackToGameAnalytics(string eventName, string currency, int price)
	{
		// Business events are sent only from non-debug builds, while both Design overloads below
		// send in every build.
		if(!Debug.isDebugBuild)
		{
			GA.API.Business.NewEvent(eventName, currency, price);
		}
	}
	
	private static void TrackToGameAnalytics(string eventName)
	{
		GA.API.Design.NewEvent(eventName);
	}
	
	private static void TrackToGameAnalytics(string eventName, float amount)
	{
		GA.API.Design.NewEvent(eventName, amount);
	}
}

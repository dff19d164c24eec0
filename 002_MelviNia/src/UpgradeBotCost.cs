/*
 * Fetches the per-level bot upgrade costs from the Bot getUpgradeCost call. GetUpgradeBotCost
 * sends no parameter table. When results arrive, it rebuilds upgradeCostList from the returned
 * array of tables, and until then the list is null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[Serializable]
public abstract class IGetUpgradeBotCost : ServiceBase
{
    public List<UpgradeBotInfo> upgradeCostList;

	public static IGetUpgradeBotCost CreateService()
	{
        IGetUpgradeBotCost _getCostService = new GetUpgradeBotCost();
        return _getCostService;
	}

    public abstract void StartService(MonoBehaviour caller);
}

public class GetUpgradeBotCost : IGetUpgradeBotCost
{
    private const string SERVICE_CALL_STRING = "c=Bot&f=getUpgradeCost&p=";

    public override void StartService(MonoBehaviour caller)
    {
        RequestOnlineService(caller, SERVICE_CALL_STRING);
    }
    protected override void ProcessWebServiceResults(System.Object results, string url)
    {
        ArrayList costList = results as ArrayList;

        this.upgradeCostList = new List<UpgradeBotInfo>();

        // Every element must be a Hashtable or the foreach cast throws. A reply that is not an
        // ArrayList leaves costList null, which also throws here.
        foreach (Hashtable costTable in costList)
        {
            UpgradeBotInfo upgradeLevelInfo = new UpgradeBotInfo();
            // The defaults passed are 10000 for cost and 1 for level. Both values are truncated
            // from double, so 2.9 becomes 2.
            upgradeLevelInfo.cost = (int)(double)Helpers.ReturnHashtableValue(costTable, "cost", 10000d);
            upgradeLevelInfo.level = (int)(double)Helpers.ReturnHashtableValue(costTable, "level", 1d);

            this.upgradeCostList.Add(upgradeLevelInfo);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The build being played: when set, the inspector values in data/&lt;BuildVariant&gt;/ apply over the shipped
		/// ones (the Chinese UC build, "UC", sets the language and the market).
		/// </summary>
		public static string BuildVariant;

		/// <summary>The bridge object of each Chinese market's SDK, as that build's boot scene holds it.</summary>
		static readonly Dictionary<IAPPlatformID, Type> MarketBridges = new Dictionary<IAPPlatformID, Type>
		{
			{ IAPPlatformID.ZQ, typeof(SoltatoPlatform) }, { IAPPlatformID.Nd91, typeof(Nd91PlatformManager) }, { IAPPlatformID.UC, typeof(UCPlatform) },
			{ IAPPlatformID.MI, typeof(MIPlatform) }, { IAPPlatformID.WDJ, typeof(WandoujiaPlatform) }, { IAPPlatformID.DUOKU, typeof(DuoKuPlatform) },
			{ IAPPlatformID.DOWNJOY, typeof(DownJoyPlatform) }, { IAPPlatformID.Qihu360, typeof(QihooPlatform) }, { IAPPlatformID.ANZHI, typeof(AnZhiPlatform) },
			{ IAPPlatformID.OPPO, typeof(OPPOPlatform) }, { IAPPlatformID.KUAIYONG, typeof(KuaiYongPlatform) }, { IAPPlatformID.HUAWEI, typeof(HuaweiPlatform) },
			{ IAPPlatformID.PP, typeof(PPPlatform) }, { IAPPlatformID.TONGBUTUI, typeof(TongBuTuiPlatform) },
		};

		/// <summary>Applies the inspector values that ship for the component's type, then the build's over them.</summary>
		static void ApplyValues(Component c)
		{
			ApplyValues(c, "data");
			if (BuildVariant != null)
			{
				ApplyValues(c, Path.Combine("data", BuildVariant));
			}
		}

		/// <summary>Applies the inspector values that ship for the component's type in the folder, if any.</summary>
		static void ApplyValues(Component c, string folder)
		{
			string values = Path.Combine(AppContext.BaseDirectory, folder, c.GetType().Name + ".json");
			if (File.Exists(values))
			{
				JsonUtility.FromJsonOverwrite(File.ReadAllText(values), c);
			}
		}

		/// <summary>
		/// The configured market's bridge, awake before the IAPManager whose store platform listens to it,
		/// and kept across scenes with the managers.
		/// </summary>
		static void WireMarketBridge(GameObject managers)
		{
			Type bridge;
			if (MarketBridges.TryGetValue(managers.GetComponent<IAPManager>().AndroidMarket, out bridge))
			{
				UnityEngine.Object.DontDestroyOnLoad(Root(bridge.Name, bridge));
			}
		}
	}
}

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

		/// <summary>The server (precinct) selection, the first scene of a Chinese build: its pick loads StartLevel.</summary>
		public const string Precinct = "SelectServerPrecinct";

		/// <summary>The bridge object of each Chinese market's SDK, as that build's boot scene holds it.</summary>
		static readonly Dictionary<IAPPlatformID, Type> MarketBridges = new Dictionary<IAPPlatformID, Type>
		{
			{ IAPPlatformID.ZQ, typeof(SoltatoPlatform) }, { IAPPlatformID.Nd91, typeof(Nd91PlatformManager) }, { IAPPlatformID.UC, typeof(UCPlatform) },
			{ IAPPlatformID.MI, typeof(MIPlatform) }, { IAPPlatformID.WDJ, typeof(WandoujiaPlatform) }, { IAPPlatformID.DUOKU, typeof(DuoKuPlatform) },
			{ IAPPlatformID.DOWNJOY, typeof(DownJoyPlatform) }, { IAPPlatformID.Qihu360, typeof(QihooPlatform) }, { IAPPlatformID.ANZHI, typeof(AnZhiPlatform) },
			{ IAPPlatformID.OPPO, typeof(OPPOPlatform) }, { IAPPlatformID.KUAIYONG, typeof(KuaiYongPlatform) }, { IAPPlatformID.HUAWEI, typeof(HuaweiPlatform) },
			{ IAPPlatformID.PP, typeof(PPPlatform) }, { IAPPlatformID.TONGBUTUI, typeof(TongBuTuiPlatform) },
		};

		/// <summary>Applies the inspector values that ship for the component's type, then the build's over them, if any.</summary>
		static void ApplyValues(Component c)
		{
			foreach (string folder in BuildVariant == null ? new[] { "data" } : new[] { "data", Path.Combine("data", BuildVariant) })
			{
				string values = Path.Combine(AppContext.BaseDirectory, folder, c.GetType().Name + ".json");
				if (File.Exists(values))
				{
					JsonUtility.FromJsonOverwrite(File.ReadAllText(values), c);
				}
			}
		}

		/// <summary>
		/// The configured market's bridge, awake before the IAPManager whose store platform listens to it,
		/// and kept across scenes with the managers. The server selection holds it asleep (disabled: the SDK's init and
		/// sign-in wait for the boot scene, whose session hears them); the boot scene's bridge is that one, woken.
		/// </summary>
		static void WireMarketBridge(GameObject managers)
		{
			Type bridge;
			if (MarketBridges.TryGetValue(managers.GetComponent<IAPManager>().AndroidMarket, out bridge))
			{
				var kept = (Behaviour)UnityEngine.Object.FindObjectOfType(bridge);
				if (kept)
				{
					kept.enabled = true;
					return;
				}
				UnityEngine.Object.DontDestroyOnLoad(Root(bridge.Name, root => ((Behaviour)root.GetComponent(bridge)).enabled = Application.loadedLevelName != Precinct, bridge));
			}
		}

		/// <summary>
		/// The server selection scene: the boot scene's managers that it needs awake, and the list of servers (hidden until
		/// it is in) with its row prefab, a button labelled with the server's name.
		/// </summary>
		static void BuildPrecinct()
		{
			BuildManagers();
			Root("SelectServerPrecinct", root =>
			{
				SelectServerPrecinct select = root.GetComponent<SelectServerPrecinct>();
				select.contentUI = Node("Content", root);
				select.list = Child<UIScrollList>(select.contentUI, "List");
				select.itemSelectPrecinct = View<ItemSelectPrecinct>(null, "ItemSelectPrecinct");
			}, typeof(SelectServerPrecinct));
		}
	}
}

/*
 * One entry in a server list: it shows the server's name and, when its button is pressed, hands
 * its ServerPrecinctInfo to whatever callback OnSelectItem holds.
 */
using UnityEngine;
using System;
using MelviNia.Config;

[RequireComponent(typeof(UIListItemContainer))]
public class ItemSelectPrecinct : MonoBehaviour
{	
	public string buyLocalizatedKey;
	private ServerPrecinctInfo precinctInfo;
	public UIButtonFlex button;
	public TalvaniaSpriteText description;
	public Action<ServerPrecinctInfo> OnSelectItem;
	
	
	public ServerPrecinctInfo PrecinctInfo {
		get {
			return this.precinctInfo;
		}
		// The setter also writes the name into the description label, so description must be
		// assigned before PrecinctInfo is set.
		set {
			precinctInfo = value;
			description.Text = PrecinctInfo.serverPrecinctName;
		}
	}
	
	void OnPressSelect(){	
		if(OnSelectItem!=null){
			OnSelectItem(PrecinctInfo);
		}
		UnityLogger.LogS("Select ==== "+this.PrecinctInfo.serverPrecinctName+this.PrecinctInfo.serverPrecinctURL,SupressedLogConfigKey.GameEconomy);
	}
	
	void Awake ()
	{
		button.OnPressDelegate = OnPressSelect;
	}
}

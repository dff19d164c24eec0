/*
 * An album entry button: it stores a SocialNetworkAlbum, starts the inherited preloader when given
 * one, and hands that album to OnGetItem when pressed.
 */
using UnityEngine;
using System;

public class FaceAlbumItem : FaceItem
{
    public Action<SocialNetworkAlbum> OnGetItem;

    public SocialNetworkAlbum Data
    {
        get;
        private set;
    }

    void Awake()
    {
        actionButton.OnPressDelegate = OnPress;
    }

    public void SetData(SocialNetworkAlbum data)
    {
        Data = data;
        StartPreloader();
    }

    void OnPress()
    {
        if(OnGetItem != null)
        {
            OnGetItem(Data);
        }
    }
}

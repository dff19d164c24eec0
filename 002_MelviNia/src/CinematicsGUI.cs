/*
 * Sets up the text and logo of a gang cinematic screen and its tap-to-continue button. Start hides
 * the prompt, disables the button, picks the match number and gang, and fills in the text. It then
 * either schedules the end-of-gang popup or hands OnTapToContinueSet to GangCinematic, which calls
 * it once all players are loaded. Taps reach GangCinematic.ContinueToNextScene only after it
 * allows continuing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CinematicsGUI : MonoBehaviour
{
    public List<GangInfoCinematics> gangsCinematicsInfo;

    public UIButton transBtn;
    public TalvaniaSpriteText MatchTxt;
    public SpriteText tapContinueLbl;
    public SimpleSprite line1;
    public SimpleSprite line2;
    public SimpleSprite logo;

    void Start()
    {
        tapContinueLbl.Hide(true);
        transBtn.enabled = false;
        

        int matchToShow;
        GangName gangToShow;
        // When GangMatch is 0, the editor match number and gang set on GangCinematic are used
        // instead.
        if (LevelLoader.Instance.MatchInitInfo.GangMatch != 0)
        {
            matchToShow = LevelLoader.Instance.MatchInitInfo.GangMatch;
            gangToShow = LevelLoader.Instance.MatchInitInfo.Gang;
        }
        else
        {
            matchToShow = GangCinematic.Instance.editorMatchNumber;
            gangToShow = GangCinematic.Instance.gangName;
        }

        SetMatchGUIVariables(GangCinematic.Instance.type, gangToShow, matchToShow);
        
        // Winning match 6 with a popup assigned shows the popup after deltaFinnishGangPopUp
        // seconds. In that case Start never enables the tap-to-continue button.
        if(matchToShow == 6 && GangCinematic.Instance.type == RuleTheCityCinematicType.PlayerWins && GangCinematic.Instance.cinematicPopUp != null)
        {
            Invoke("BringInPopUp", GangCinematic.Instance.deltaFinnishGangPopUp);
        }
        else if (transBtn != null)
        {   
            // The delegate is assigned, not added, so it replaces any earlier onPlayersLoaded
            // value.
            GangCinematic.Instance.onPlayersLoaded = OnTapToContinueSet;
        }
    }

    private void OnTapToContinueSet()
    {
        tapContinueLbl.Hide(false);
        transBtn.enabled = true;
        transBtn.AddInputDelegate(ContinueToNextScene);
    }

    void SetMatchGUIVariables(RuleTheCityCinematicType type, GangName gang, int matchNumber)
    {
        logo.SetTexture(GangCinematic.Instance.gangLogoTexture);
        logo.UpdateUVs();
        
        GangInfoCinematics gangInfo = FindGang(gangsCinematicsInfo, gang);
        switch (type)
        {
            case RuleTheCityCinematicType.Intro:
                // Intro labels are chosen by match number. A match number of 0 or less uses
                // match1, and numbers above 6 leave the text unchanged.
                if(matchNumber <= 1)
                {
                    MatchTxt.RefreshLocalizatedText(gangInfo.introLabels.match1);
                }
                else if(matchNumber == 2)
                {
                    MatchTxt.RefreshLocalizatedText(gangInfo.introLabels.match2);
                }
                else if(matchNumber == 3)
                {
                    MatchTxt.RefreshLocalizatedText(gangInfo.introLabels.match3);
                }
                else if(matchNumber == 4)
                {
                    MatchTxt.RefreshLocalizatedText(gangInfo.introLabels.match4);
                }
                else if(matchNumber == 5)
                {
                    MatchTxt.RefreshLocalizatedText(gangInfo.introLabels.match5);
                }
                else if(matchNumber == 6)
                {
                    MatchTxt.RefreshLocalizatedText(gangInfo.introLabels.match6);
                }
                break;
            case RuleTheCityCinematicType.PlayerLoses:
                // labels is zero-based, so match 3 reads labels[2]. This needs a match number from
                // 1 up to the number of labels.
                MatchTxt.RefreshLocalizatedText(gangInfo.labels[matchNumber - 1].whenLost);
                break;
            case RuleTheCityCinematicType.PlayerWins:
                MatchTxt.RefreshLocalizatedText(gangInfo.labels[matchNumber - 1].whenWon);
                break;
        }
    }
    
    /// <summary>
    /// Ignores the pointer while Helpers.HasUITouched is set or before GangCinematic allows
    /// continuing. It acts only on the event type the button is set to invoke on.
    /// </summary>
    void ContinueToNextScene(ref POINTER_INFO ptr)
    {
        if (Helpers.HasUITouched)
        {
            return;
        }

        if (GangCinematic.Instance.IsContinueAllowed == false)
        {
            return;
        }

        if (ptr.evt == transBtn.whenToInvoke)
        {
            GangCinematic.Instance.ContinueToNextScene();
        }
    }
    
    /// <summary>
    /// Linear search by gang name; returns null when no entry matches.
    /// </summary>
    GangInfoCinematics FindGang(List<GangInfoCinematics> info, GangName gangName)
    {
        foreach (GangInfoCinematics gangInfo in info)
        {
            if (gangName.Equals(gangInfo.gangName))
            {
                return gangInfo;
            }
        }
        return null;
    }

    void BringInPopUp()
    {
        GangCinematic.Instance.cinematicPopUp.BringIn();
    }
}

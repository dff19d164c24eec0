/*
 * Draws two immediate-mode GUI panels during a match: match cheats on the right edge, and scene
 * toggles plus debug overlays on the left. DrawCheatDialog overrides the CheatManager hook and
 * draws both panels on each GUI pass. Every action clears the inherited isCheatDialogActive flag.
 * Start must run first, because it lays out both panel rectangles and finds the OnScreenDebugInfo
 * that the debug radio group drives. That group calls TurnDebugsOff before flipping the chosen
 * overlay, and selectedOption and prevOption make each choice act once rather than on every frame.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;

public class MatchCheatsManager : CheatManager {
    /// <summary>
    /// Panel sizes are in pixels; both panels are centred vertically on the screen.
    /// </summary>
    private const int CHEATS_MENU_WIDTH = 220;
    private const int CHEATS_MENU_HEIGHT = 550;

    private const int DEBUG_MENU_WIDTH = 220;
    private const int DEBUG_MENU_HEIGHT = 550;
    /// <summary>
    /// Vertical gap between the cheat buttons.
    /// </summary>
    private const int MENU_WIDTH_SPACE = 5;

    /// <summary>
    /// The radio-group choice currently drawn as checked. prevOption holds the last choice whose
    /// action has already run, so an action fires only on the frame the choice changes.
    /// </summary>
    private DebugDialog selectedOption;
    private DebugDialog prevOption;

    private OnScreenDebugInfo onScreenDebug;

    private Rect cheatsMenuBox;
    private Vector2 cheatsButtonSize;

    private Rect debugMenuBox;
    private Vector2 debugButtonSize;

    /// <summary>
    /// Both parents are found by scene-object name on their first toggle and then cached. If no
    /// object has that name the field stays null, and the search is repeated on each click.
    /// </summary>
    private GameObject worldGeometryParent;
    private GameObject particlesParent;
    /// <summary>
    /// Tracks the state set by Toggle Players. It starts true and is never read back from the
    /// players.
    /// </summary>
    private bool playersVisible = true;

    protected override void Start() {
        base.Start();

        // The arithmetic is integer before conversion to float: a 1080-pixel screen gives (1080 -
        // 550) / 2 = 265. Screens shorter than 550 pixels give a negative top.
        float top = (Screen.height - CHEATS_MENU_HEIGHT) / 2;
        // The panel sits flush with the right edge: on a 1920-wide screen, x = 1700.
        cheatsMenuBox = new Rect(Screen.width - CHEATS_MENU_WIDTH, top, CHEATS_MENU_WIDTH, CHEATS_MENU_HEIGHT);
        cheatsButtonSize = new Vector2(CHEATS_MENU_WIDTH - 10, 25);

        top = (Screen.height - DEBUG_MENU_HEIGHT) / 2;
        debugMenuBox = new Rect(10, top, DEBUG_MENU_WIDTH, DEBUG_MENU_HEIGHT);
        debugButtonSize = new Vector2(DEBUG_MENU_WIDTH - 10, 30);

        // Looked up once; DrawDebugDialog and TurnDebugsOff use this instance directly.
        onScreenDebug = FindObjectOfType(typeof(OnScreenDebugInfo)) as OnScreenDebugInfo;

        // This matches prevOption's default of None, so the None toggle does not fire its action
        // on the first pass.
        selectedOption = DebugDialog.None;
    }

    protected override void DrawCheatDialog() {
        DrawCheats();
        DrawDebugDialog();
    }

    private void DrawCheats() {
        GUI.Box(cheatsMenuBox, string.Empty);
        GUI.Box(cheatsMenuBox, string.Empty);

        // Buttons stack downward from 5 pixels below the panel top. Each step is the button height
        // plus the gap: 25 + 5 = 30 pixels.
        float space = MENU_WIDTH_SPACE;
        Rect buttonRect = new Rect();
        buttonRect.width = cheatsButtonSize.x;
        buttonRect.height = cheatsButtonSize.y;
        buttonRect.x = cheatsMenuBox.x + 10;
        buttonRect.y = cheatsMenuBox.y + 5;

        if (GUI.Button(buttonRect, "End match now")) {
            // Only raises the DebugForceQuitMatch flag on the match simulation.
            MatchGameManager.Instance.MatchSim.DebugForceQuitMatch = true;
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Button(buttonRect, "Score Goal Player")) {
            ScoreGoal(TeamSides.PlayerTeam);
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Button(buttonRect, "Score Goal Rival")) {
            ScoreGoal(TeamSides.RivalTeam);
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space;
        // The label reflects the rival team's current bot state, so the button names the action it
        // will take.
        if (GUI.Button(buttonRect, (MatchGameManager.Instance.MatchSim.RivalSimTeam.AreBotsActive ? "Turn Off IA" : "Turn On IA"))) {
            MatchGameManager.Instance.MatchSim.RivalSimTeam.AreBotsActive = !MatchGameManager.Instance.MatchSim.RivalSimTeam.AreBotsActive;
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Button(buttonRect, (MatchGameManager.Instance.MatchSim.IsTimePaused ? "Unpause time" : "Pause time"))) {
            MatchGameManager.Instance.MatchSim.IsTimePaused = !MatchGameManager.Instance.MatchSim.IsTimePaused;
            isCheatDialogActive = false;
        }

        // An extra 20-pixel gap separates the fixed cheats from the power-up rows.
        buttonRect.y += 20;
        // There is one row per simulation power-up, split into halves. The left half asks the
        // player team to execute the power-up; the right half, starting halfway across and marked
        // R, asks the rival team. The result of TryExecutePowerUp is ignored.
        foreach (PowerUp powerUp in MatchGameManager.Instance.GameSim.PowerUps) {
            buttonRect.y += cheatsButtonSize.y + space;

            Rect buttonPowerUpRect = buttonRect;
            buttonPowerUpRect.width *= .5f;
            if (GUI.Button(buttonPowerUpRect, powerUp.Type.ToString())) {
                MatchGameManager.Instance.PlayerUnityTeam.SimTeam.TryExecutePowerUp(powerUp); 
                isCheatDialogActive = false;
            }

            buttonPowerUpRect.x += buttonRect.width * .5f;
            if (GUI.Button(buttonPowerUpRect, powerUp.Type + " R")) {
                MatchGameManager.Instance.RivalUnityTeam.SimTeam.TryExecutePowerUp(powerUp); 
                isCheatDialogActive = false;
            }

        }
    }

    private void DrawDebugDialog() {
        GUI.Box(debugMenuBox, string.Empty);
        GUI.Box(debugMenuBox, string.Empty);

        // space * 10 gives an 8-pixel gap between the plain buttons. The radio toggles further
        // down add only 0.8 pixels.
        float space = 0.8f;
        float debugMenuXMargin = 10;
        float debugMenuYMargin = 10;

        Rect buttonRect = new Rect();
        buttonRect.width = debugButtonSize.x;
        buttonRect.height = debugButtonSize.y;
        buttonRect.x = debugMenuBox.x + debugMenuXMargin;
        buttonRect.y = debugMenuBox.y + debugMenuYMargin;

        if (GUI.Button(buttonRect, "List textures")) {
            // The texture listing runs as a coroutine owned by this component.
            StartCoroutine(LoadedAssetsLog.ListTextures());
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space * 10;

        if (GUI.Button(buttonRect, "Toggle World geometry")) {
            if (worldGeometryParent == null) {
                worldGeometryParent = GameObject.Find("FieldElements");
            }

            // SetActive flips activeSelf, so repeated clicks alternately hide and show the whole
            // hierarchy.
            if (worldGeometryParent != null) {
                worldGeometryParent.SetActive(!worldGeometryParent.activeSelf);
            }

            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space * 10;
        if (GUI.Button(buttonRect, "Toggle hidden geometry")) {
            // Nothing happens when the manager has no OptionalSceneObjects.
            if (MatchGameManager.Instance.OptionalSceneObjects != null) {
                MatchGameManager.Instance.OptionalSceneObjects.SetActive(!MatchGameManager.Instance.OptionalSceneObjects.activeSelf);
            }
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space * 10;
        if (GUI.Button(buttonRect, "Toggle Players")) {
            // Every player receives the same new state, so players shown or hidden elsewhere are
            // brought back in line.
            playersVisible = !playersVisible;

            foreach (UnityPlayer p in MatchGameManager.Instance.Players) {
                p.gameObject.SetActive(playersVisible);
            }

            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space * 10;

        if (GUI.Button(buttonRect, "Toggle Particles")) {
            if (particlesParent == null) {
                particlesParent = GameObject.Find("Particles");
            }

            if (particlesParent != null) {
                particlesParent.SetActive(!particlesParent.activeSelf);
            }

            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space * 10;
        if (GUI.Button(buttonRect, "Toggle Hud")) {
            // Only the UI camera is toggled; everything it renders disappears with it.
            MatchGameManager.Instance.CameraManager.UICamera.enabled = !MatchGameManager.Instance.CameraManager.UICamera.enabled;
            isCheatDialogActive = false;
        }

        buttonRect.y += cheatsButtonSize.y + space * 10;
        if (GUI.Button(buttonRect, "Toggle Physics")) {
            // Flips the simulation's physics switch for the whole game.
            MatchGameManager.Instance.GameSim.ArePhysicsDisabled = !MatchGameManager.Instance.GameSim.ArePhysicsDisabled;
            isCheatDialogActive = false;
        }

        // debug
        buttonRect.y += cheatsButtonSize.y + space * 10;
        // GUI.Toggle returns true on every frame while its option is checked, so the prevOption
        // comparison limits the action to the frame the selection changes. Clicking an already
        // checked toggle returns false and does nothing.
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.FPS, " FPS")) {
            selectedOption = DebugDialog.FPS;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                // The flag is read before TurnDebugsOff clears everything and is then inverted, so
                // choosing FPS turns its overlay on if it was off.
                bool isVisible = onScreenDebug.Quality;
                TurnDebugsOff();
                onScreenDebug.Quality = !isVisible;
                isCheatDialogActive = false;
            }
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.Game, "  Game Debug")) {
            selectedOption = DebugDialog.Game;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                bool isVisible = onScreenDebug.Game;
                TurnDebugsOff();
                onScreenDebug.Game = !isVisible;
                isCheatDialogActive = false;
            }
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.IA, "  AI Debug")) {
            selectedOption = DebugDialog.IA;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                bool isVisible = onScreenDebug.AiManager;
                TurnDebugsOff();
                onScreenDebug.AiManager = !isVisible;
                isCheatDialogActive = false;
            }
        }

        // The loop steps by playersPerTeam and draws one toggle per step. With 8 players and 4 per
        // team, i is 0 and 4: the toggles are labelled 1 and 5, select Player1 and Player5, and
        // drive onScreenDebug.Players[0] and [4].
        for (int i = 0; i < MatchGameManager.Instance.Players.Count; i += MainConfig.Instance.playersPerTeam) {
            buttonRect.y += cheatsButtonSize.y + space;
                // The values are compared as ints because Player1 + i relies on the PlayerN
                // members being consecutive.
                if (GUI.Toggle(buttonRect, (int)selectedOption == (int)DebugDialog.Player1 + i, "  Player Debug: " + (i + 1))) {
                    selectedOption = DebugDialog.Player1 + (i);
                    if (prevOption != selectedOption) {
                        prevOption = selectedOption;
                        // onScreenDebug.Players needs an entry at every index this loop reaches.
                        bool isVisible = onScreenDebug.Players[i];
                        TurnDebugsOff();
                        onScreenDebug.Players[i] = !isVisible;
                        isCheatDialogActive = false;
                    }
                }
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.Ball, "  Ball Debug")) {
            selectedOption = DebugDialog.Ball;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                bool isVisible = onScreenDebug.Ball;
                TurnDebugsOff();
                onScreenDebug.Ball = !isVisible;
                isCheatDialogActive = false;
            }
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.PlayerTeam, "  Player Team Debug")) {
            selectedOption = DebugDialog.PlayerTeam;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                bool isVisible = onScreenDebug.TeamA;
                TurnDebugsOff();
                onScreenDebug.TeamA = !isVisible;
                isCheatDialogActive = false;
            }
        }

        buttonRect.y += cheatsButtonSize.y + space;
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.RivalTeam, "  Rival Team Debug")) {
            selectedOption = DebugDialog.RivalTeam;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                bool isVisible = onScreenDebug.TeamB;
                TurnDebugsOff();
                onScreenDebug.TeamB = !isVisible;
                isCheatDialogActive = false;
            }
        }

        buttonRect.y += cheatsButtonSize.y + space;
        // Choosing None only clears every overlay.
        if (GUI.Toggle(buttonRect, selectedOption == DebugDialog.None, "  None")) {
            selectedOption = DebugDialog.None;
            if (prevOption != selectedOption) {
                prevOption = selectedOption;
                TurnDebugsOff();
                isCheatDialogActive = false;
            }
        }
    }

    /// <summary>
    /// Clears every overlay flag, including each Players entry, so the caller can switch a single
    /// overlay on afterwards.
    /// </summary>
    private void TurnDebugsOff() {
        onScreenDebug.Quality = false;
        onScreenDebug.Game = false;
        onScreenDebug.AiManager = false;
        for (int i = 0; i < onScreenDebug.Players.Count; i++) {
            onScreenDebug.Players[i] = false;
        }
        onScreenDebug.Ball = false;
        onScreenDebug.TeamA = false;
        onScreenDebug.TeamB = false;
    }

    /// <summary>
    /// If nobody has touched the ball yet, every LastOwners slot is filled with the first player
    /// found on the scoring side. This gives the ball's last-owner record someone from that team
    /// when the goal handler runs.
    /// </summary>
    private void ScoreGoal(TeamSides side) {
        if (MatchGameManager.Instance.Ball.SimBall.LastOwner == null) {
            UnityPlayer player = GetTeamPlayer(side);
            for (int i = 0; i < MatchGameManager.Instance.Ball.SimBall.LastOwners.Length; i++) {
                MatchGameManager.Instance.Ball.SimBall.LastOwners[i] = player.SimPlayer;
            }
        }

        // Only PlayerTeam uses the player-team handler; any other side counts as a rival goal.
        if (side == TeamSides.PlayerTeam) {
            MatchGameManager.Instance.MatchSim.OnPlayerTeamScoresGoal();
        } else {
            MatchGameManager.Instance.MatchSim.OnRivalTeamScoresGoal();
        }
    }

    /// <summary>
    /// Returns the first player, in the manager's order, whose team is on the given side, or null
    /// when there is none.
    /// </summary>
    private UnityPlayer GetTeamPlayer(TeamSides side) {
        UnityPlayer p = null;
        foreach (UnityPlayer player in MatchGameManager.Instance.Players) {
            if (player.SimPlayer.SimTeam.Side == side) {
                p = player;
                break;
            }
        }

        return p;
    }

    /// <summary>
    /// Radio-group choices. Player1 to Player14 must stay consecutive because the player toggles
    /// compute their value as Player1 + index.
    /// </summary>
    private enum DebugDialog {
        None,
        FPS,
        Game,
        IA,
        Ball,
        PlayerTeam,
        RivalTeam,
        Player1,
        Player2,
        Player3,
        Player4,
        Player5,
        Player6,
        Player7,
        Player8,
        Player9,
        Player10,
        Player11,
        Player12,
        Player13,
        Player14
    }
}

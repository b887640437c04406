/*
 * Switches the visible UI panel by toggling GameObjects active and inactive: each public method
 * hides one source panel and shows one target, so the methods suit use as button handlers. Login
 * and register screens pair only with the start screen, and the main, character, tournament,
 * workers and shop panels link to each other. The rock paper scissors section is a root menu with
 * a computer branch and a player branch, each holding three sub-panels. No state records which
 * panel is showing, so each method assumes its source panel is the visible one.
 */
using UnityEngine;
using TMPro;

public class MenuHandler : MonoBehaviour
{
    /// <summary>
    /// Start-screen panels; the start canvas is the hub that both login and register return to.
    /// </summary>
    public GameObject registerCanvas;
    public GameObject loginCanvas;
    public GameObject startCanvas;

    /// <summary>
    /// The five game panels can each be swapped for any other, but only the named source is hidden.
    /// Calling chartotour while the shop is showing leaves shop and tournament both visible.
    /// </summary>
    public GameObject mainMenuCanvas;
    public GameObject charCanvas;
    public GameObject tournamentCanvas;
    public GameObject shopCanvas;
    public GameObject workersCanvas;

    /// <summary>
    /// Root of the rock paper scissors section, shown again when either mode menu is left.
    /// </summary>
    public GameObject rpsmenu1;

    /// <summary>
    /// Mode menus: one for playing against the computer, one for playing against another player.
    /// </summary>
    public GameObject rpspcmenu1;
    public GameObject rpsplayermenu1;

    /// <summary>
    /// Second-level panels under the computer menu, each reached from and returning to rpspcmenu1.
    /// </summary>
    public GameObject rpspcmenu21;
    public GameObject rpspcmenu22;
    public GameObject rpspcmenu23;
    public GameObject rpspcmenureturn;

    /// <summary>
    /// Second-level panels under the player menu, each reached from and returning to
    /// rpsplayermenu1.
    /// </summary>
    public GameObject rpsplayermenu21;
    public GameObject rpsplayermenu22;
    public GameObject rpsplayermenu23;
    public GameObject rpsplayermenureturn;

    /// <summary>
    /// Names the current rock paper scissors mode; only entering or leaving a mode changes it, and
    /// moves between second-level panels leave it as is.
    /// </summary>
    public TextMeshPro flagText;


    /* Login and Register Menu Functions in this Region */
    #region Login and Register
    public void goToLogin()
    {
        // Login and register each replace the start canvas and hand control back to it.
        loginCanvas.SetActive(true);
        startCanvas.SetActive(false);
    }

    public void goBackLogin()
    {
        loginCanvas.SetActive(false);
        startCanvas.SetActive(true);
    }

    public void goToRegister()
    {
        registerCanvas.SetActive(true);
        startCanvas.SetActive(false);
    }

    public void goBackRegister()
    {
        registerCanvas.SetActive(false);
        startCanvas.SetActive(true);
    } 
    #endregion

    /* Main Menu Functions in This Region */
    #region Main Menu
    public void mainTochar()
    {
        // Main menu exits; the main menu is shown again only by the other panels' tomain methods.
        mainMenuCanvas.SetActive(false);
        charCanvas.SetActive(true);
    }

    public void mainTotour()
    {
        mainMenuCanvas.SetActive(false);
        tournamentCanvas.SetActive(true);
    }

    public void mainTowork()
    {
        mainMenuCanvas.SetActive(false);
        workersCanvas.SetActive(true);
    }

    public void mainToshop()
    {
        mainMenuCanvas.SetActive(false);
        shopCanvas.SetActive(true);
    }
    #endregion

    /* Character Menu Functions in This Region */
    #region Character Menu
    public void chartotour()
    {
        charCanvas.SetActive(false);
        tournamentCanvas.SetActive(true);
    }

    public void chartomain()
    {
        charCanvas.SetActive(false);
        mainMenuCanvas.SetActive(true);
    }

    public void chartowork()
    {
        charCanvas.SetActive(false);
        workersCanvas.SetActive(true);
    }

    public void chartoshop()
    {
        charCanvas.SetActive(false);
        shopCanvas.SetActive(true);
    }
    #endregion

    /* Tournament Menu Functions in This Region */
    #region Tournament Menu
    public void tourtochar()
    {
        tournamentCanvas.SetActive(false);
        charCanvas.SetActive(true);
    }

    public void tourtomain()
    {
        tournamentCanvas.SetActive(false);
        mainMenuCanvas.SetActive(true);
    }

    public void tourtowork()
    {
        tournamentCanvas.SetActive(false);
        workersCanvas.SetActive(true);
    }

    public void tourtoshop()
    {
        tournamentCanvas.SetActive(false);
        shopCanvas.SetActive(true);
    }
    #endregion


    /* Workers Menu Functions in This Region */

    #region Workers Menu
    public void worktochar()
    {
        workersCanvas.SetActive(false);
        charCanvas.SetActive(true);
    }

    public void worktotour()
    {
        workersCanvas.SetActive(false);
        tournamentCanvas.SetActive(true);
    }

    public void worktomain()
    {
        workersCanvas.SetActive(false);
        mainMenuCanvas.SetActive(true);
    }

    public void worktoshop()
    {
        workersCanvas.SetActive(false);
        shopCanvas.SetActive(true);
    }
    #endregion


    /* Shop Menu Functions in This Region */
    #region Shop Menu
    public void shoptochar()
    {
        shopCanvas.SetActive(false);
        charCanvas.SetActive(true);
    }

    public void shoptotour()
    {
        shopCanvas.SetActive(false);
        tournamentCanvas.SetActive(true);
    }

    public void shoptomain()
    {
        shopCanvas.SetActive(false);
        mainMenuCanvas.SetActive(true);
    }

    public void shoptowork()
    {
        shopCanvas.SetActive(false);
        workersCanvas.SetActive(true);
    }
    #endregion


    /* Rock Paper Scissors Functions in This Region */
    #region Rock Paper Scissors
    public void clickvsComputer()
    {
        // Entering a mode hides the root menu and sets the label; returnPcMenu undoes both.
        rpsmenu1.SetActive(false);
        rpspcmenu1.SetActive(true);
        flagText.text = "Player vs Computer";
    }

    public void toPcMenu21()
    {
        // The three toPcMenu2x methods differ only in which second-level panel they show, and each
        // expects rpspcmenu1 to be the visible one.
        rpspcmenu1.SetActive(false);
        rpspcmenu21.SetActive(true);
    }

    public void toPcMenu22()
    {
        rpspcmenu1.SetActive(false);
        rpspcmenu22.SetActive(true);
    }

    public void toPcMenu23()
    {
        rpspcmenu1.SetActive(false);
        rpspcmenu23.SetActive(true);
    }

    public void returnPcMenu()
    {
        // Here and in returnPlayerMenu are the only places the label is reset to the section
        // title.
        rpspcmenu1.SetActive(false);
        rpsmenu1.SetActive(true);
        flagText.text = "Rock Paper Scissors";
    }

    public void returnPcMenu21()
    {
        // Going back from a second-level panel returns to the mode menu, not the root, and keeps
        // the mode name on the label.
        rpspcmenu21.SetActive(false);
        rpspcmenu1.SetActive(true);
    }

    public void returnPcMenu22()
    {
        rpspcmenu22.SetActive(false);
        rpspcmenu1.SetActive(true);
    }

    public void returnPcMenu23()
    {
        rpspcmenu23.SetActive(false);
        rpspcmenu1.SetActive(true);
    }

    public void clickvsPlayer()
    {
        // Mirrors clickvsComputer for the player-versus-player branch.
        rpsmenu1.SetActive(false);
        rpsplayermenu1.SetActive(true);
        flagText.text = "Player vs Player";
    }

    public void toPlayerMenu21()
    {
        rpsplayermenu1.SetActive(false);
        rpsplayermenu21.SetActive(true);
    }

    public void toPlayerMenu22()
    {
        rpsplayermenu1.SetActive(false);
        rpsplayermenu22.SetActive(true);
    }

    public void toPlayerMenu23()
    {
        rpsplayermenu1.SetActive(false);
        rpsplayermenu23.SetActive(true);
    }

    public void returnPlayerMenu()
    {
        rpsplayermenu1.SetActive(false);
        rpsmenu1.SetActive(true);
        flagText.text = "Rock Paper Scissors";
    }

    public void returnPlayerMenu21()
    {
        rpsplayermenu21.SetActive(false);
        rpsplayermenu1.SetActive(true);
    }

    public void returnPlayerMenu22()
    {
        rpsplayermenu22.SetActive(false);
        rpsplayermenu1.SetActive(true);
    }

    public void returnPlayerMenu23()
    {
        rpsplayermenu23.SetActive(false);
        rpsplayermenu1.SetActive(true);
    }
    #endregion

    /* Closes The Game After Button Press */
    public void exitGame()
    {
        // Application.Quit closes a built player; in the Unity editor it has no effect.
        Application.Quit();
    }
}

/*
 * Takes the player from login to either the main menu or the character editor through chained
 * GameSparks calls. AuthorizePlayerBttn authenticates with the typed credentials, and on success
 * runs LoadPlayer. A missing or zero CREATED value from the LOAD_PLAYER event then runs
 * SetCharacterCreated before the editor canvas is shown.
 */
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.FantasyHeroes.Scripts
{
    /// <summary>
    /// Authenticates the player, then loads their character or starts character creation.
    /// </summary>
    public class LoginPlayer : MonoBehaviour
    {
        //Input fields 
        public InputField userNameInput;
        public InputField passwordInput;
        //Login butttons
        public GameObject loginBttn;
        //Canvas
        public GameObject loginCanvas;
        public GameObject charCanvas;
        public GameObject mainMenuCanvas;
        public GameObject logo;
        public GameObject flag;
        public GameObject charError;

        public LoadDummy loader;

        public Text error;

        public CharacterEditor editor;

        /// <summary>
        /// Button handler. On failure the error JSON from the response is written to the error
        /// label and nothing further is called.
        /// </summary>
        public void AuthorizePlayerBttn()
        {
            Debug.Log("Authorizing Player...");
            new AuthenticationRequest()
                .SetUserName(userNameInput.text)
                .SetPassword(passwordInput.text)
                .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Player Authenticated...");
                    LoadPlayer();
                }
                else
                {
                    error.text = response.Errors.JSON.ToString();
                }
            });
        }

        public void LoadPlayer()
        {
            new LogEventRequest()
                .SetEventKey("LOAD_PLAYER")
                .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Received Player Data From GameSparks...");

                    // CREATED is read as a nullable int, so both an absent value and 0 mean the
                    // player has no character yet.
                    if(response.ScriptData.GetInt("CREATED") == 0 || response.ScriptData.GetInt("CREATED") == null)
                    {
                        Debug.Log("Player has no character yet...");
                        SetCharacterCreated();
                    }
                    else
                    {
                        Debug.Log("Player already has a character... ");
                        // For an existing character, the local dummy is loaded and the login
                        // canvas is replaced by the main menu.
                        loader.LoadMyDummy();
                        loginCanvas.SetActive(false);
                        mainMenuCanvas.SetActive(true);
                    }
                    // The logo is hidden on either branch but stays visible if the LOAD_PLAYER
                    // event itself fails.
                    logo.SetActive(false);
                }
                else
                {
                    Debug.Log("Error Loading Player Data...");
                }
            });
        }

        public void SetCharacterCreated()
        {
            new LogEventRequest()
                .SetEventKey("SET_CREATED")
                .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Created set to 0");
                    
                    // The editor's Start is called directly, just before its canvas is activated.
                    editor.Start();

                    loginCanvas.SetActive(false);
                    flag.SetActive(false);
                    charCanvas.SetActive(true);
                }
                else
                {
                    // On failure the login canvas stays visible and charError is shown over it.
                    charError.SetActive(true);
                    Debug.Log("Error setting created to 0...");
                }
            });
        }
    }
}

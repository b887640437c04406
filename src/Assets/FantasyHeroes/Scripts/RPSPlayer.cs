/*
 * Runs the rock-paper-scissors battle screen. The PvP choose methods send a move code over the
 * real-time session, while the bot choose methods log a BOT_MOVE event and apply the server's
 * reply. Each bot reply can lower one of two three-life counters. The GetBattleResult coroutine
 * then plays a timed reveal, swaps weapon sprites to show both moves, empties a heart, and either
 * re-enables the buttons or ends the match. ReturnToMenu restores counters, hearts, weapons and
 * buttons, then switches back to the main menu canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;

using GameSparks.RT;
using TMPro;
using UnityEngine.UI;

namespace Assets.FantasyHeroes.Scripts
{
  public class RPSPlayer : MonoBehaviour
  {

    public GameObject pvprpsBttns;
    public GameObject rpsBttns;
    public GameObject returnBttn;
    public GameObject mainMenuCanvas;
    public GameObject inGameBotCanvas;

    public Character myDummy;
    public Character enemyDummy;

    public Sprite emptyHeart;
    public Sprite fullHeart;

    public SpriteCollection SpriteCollection;

    public SpriteRenderer[] myLifes;
    public SpriteRenderer[] enemyLifes;

    public string statusString;
    public TextMeshPro statusText;
    public TextMeshPro goldGain;
    public TextMeshPro flagText;
    /// <summary>
    /// Remaining lives for each side start at 3 and drop by one for each lost bot round.
    /// GetBattleResult uses the lowered value as a heart index, so the values must stay within the
    /// bounds of the heart arrays.
    /// </summary>
    protected int myScoreInt = 3;
    protected int enemyScoreInt = 3;

    /// <summary>
    /// The score getters return the remaining-life counters as text.
    /// </summary>
    public string GetMyScore()
    {
      return myScoreInt.ToString();
    }

    public string GetEnemyScore()
    {
      return enemyScoreInt.ToString();
    }

    public void ChooseRock()
    {
      // The packet carries this client's peer id under key 1, a fresh GUID string under key 2, and
      // the move code under key 3 (1 here for rock). It is sent on op code 1 with reliable
      // delivery. An active session with a peer id is needed, because .Value on an empty nullable
      // throws.
      using (RTData moveData = RTData.Get())
      {
        // The PvP buttons are hidden before sending, and none of these three methods shows them
        // again.
        pvprpsBttns.SetActive(false);
        System.Guid id = System.Guid.NewGuid();
        moveData.SetInt(1u, GameSparksManager.Instance().GetRTSession().PeerId.Value);
        moveData.SetString(2u, id.ToString());

        moveData.SetInt(3u, 1);
        GameController.Instance().SendRTData(1, GameSparksRT.DeliveryIntent.RELIABLE, moveData);
      }
    }

    public void ChoosePaper()
    {
      using (RTData moveData = RTData.Get())
      {
        pvprpsBttns.SetActive(false);
        System.Guid id = System.Guid.NewGuid();
        moveData.SetInt(1u, GameSparksManager.Instance().GetRTSession().PeerId.Value);
        moveData.SetString(2u, id.ToString());

        moveData.SetInt(3u, 2);
        GameController.Instance().SendRTData(1, GameSparksRT.DeliveryIntent.RELIABLE, moveData);
      }
    }

    public void ChooseScissors()
    {
      using (RTData moveData = RTData.Get())
      {
        pvprpsBttns.SetActive(false);
        System.Guid id = System.Guid.NewGuid();
        moveData.SetInt(1u, GameSparksManager.Instance().GetRTSession().PeerId.Value);
        moveData.SetString(2u, id.ToString());

        moveData.SetInt(3u, 3);
        GameController.Instance().SendRTData(1, GameSparksRT.DeliveryIntent.RELIABLE, moveData);
      }
    }

    /// <summary>
    /// Bot round with move code 1. The buttons stay hidden until the reply's ENDMATCHDATA is
    /// "Play", or come back at once when the request fails, so the move can be sent again.
    /// </summary>
    public void ChooseRockBot()
    {
      rpsBttns.SetActive(false);
      new LogEventRequest()
      .SetEventKey("BOT_MOVE")
      .SetEventAttribute("MOVE", 1)
      .Send((response) =>
      {
        if (!response.HasErrors)
        {
          rpsBttns.SetActive(false);
          statusText.text = "READY???";
          // STATUS drives the counters: "You win!" costs the bot a life and "You lose!" costs the
          // player one. Any other status leaves both counters and both heart rows unchanged.
          if (response.ScriptData.GetString("STATUS").ToString() == "You win!")
          {

            enemyScoreInt -= 1;

            // When the bot's counter reaches zero, the final gold line reads OLDGOLD + GOLDGAIN =
            // TOTALGOLD, for example 100 + 20 = 120.
            if (enemyScoreInt == 0)
            {
              flagText.text = "Victory!";
              goldGain.text = response.ScriptData.GetNumber("OLDGOLD").ToString() + " + " + response.ScriptData.GetNumber("GOLDGAIN").ToString() + " = " + response.ScriptData.GetNumber("TOTALGOLD").ToString();
            }
          }
          else if (response.ScriptData.GetString("STATUS").ToString() == "You lose!")
          {
            myScoreInt -= 1;

            if (myScoreInt == 0)
            {
              // A lost match uses a minus sign between OLDGOLD and GOLDGAIN instead, for example
              // 100 - 20 = 80.
              flagText.text = "Defeat!";
              goldGain.text = response.ScriptData.GetNumber("OLDGOLD").ToString() + " - " + response.ScriptData.GetNumber("GOLDGAIN").ToString() + " = " + response.ScriptData.GetNumber("TOTALGOLD").ToString();
            }
          }
          // The counters are lowered before the coroutine starts, so the heart it empties later
          // matches the new count. All four strings are read from the reply at this moment.
          StartCoroutine(GetBattleResult(response.ScriptData.GetString("STATUS").ToString(),
                                         response.ScriptData.GetString("MYMOVE").ToString(),
                                         response.ScriptData.GetString("BOTMOVE").ToString(),
                                         response.ScriptData.GetString("ENDMATCHDATA").ToString()));
        }
        else
        {
          // On an error reply the counters stay untouched and the buttons come back, so the same
          // move can be sent again.
          rpsBttns.SetActive(true);
          Debug.Log("Error Loading Dummy Data...");
        }
      });
    }

    /// <summary>
    /// This follows the same flow as ChooseRockBot, with move code 2 sent as MOVE.
    /// </summary>
    public void ChoosePaperBot()
    {
      rpsBttns.SetActive(false);
      new LogEventRequest()
      .SetEventKey("BOT_MOVE")
      .SetEventAttribute("MOVE", 2)
      .Send((response) =>
      {
        if (!response.HasErrors)
        {
          statusText.text = "READY???";
          if (response.ScriptData.GetString("STATUS").ToString() == "You win!")
          {
            enemyScoreInt -= 1;

            if (enemyScoreInt == 0)
            {
              flagText.text = "Victory!";
              goldGain.text = response.ScriptData.GetNumber("OLDGOLD").ToString() + " + " + response.ScriptData.GetNumber("GOLDGAIN").ToString() + " = " + response.ScriptData.GetNumber("TOTALGOLD").ToString();
            }
          }
          else if (response.ScriptData.GetString("STATUS").ToString() == "You lose!")
          {
            myScoreInt -= 1;

            if (myScoreInt == 0)
            {
              flagText.text = "Defeat!";
              goldGain.text = response.ScriptData.GetNumber("OLDGOLD").ToString() + " - " + response.ScriptData.GetNumber("GOLDGAIN").ToString() + " = " + response.ScriptData.GetNumber("TOTALGOLD").ToString();
            }
          }
          StartCoroutine(GetBattleResult(response.ScriptData.GetString("STATUS").ToString(),
                                         response.ScriptData.GetString("MYMOVE").ToString(),
                                         response.ScriptData.GetString("BOTMOVE").ToString(),
                                         response.ScriptData.GetString("ENDMATCHDATA").ToString()));
        }
        else
        {
          rpsBttns.SetActive(true);
          Debug.Log("Error Loading Dummy Data...");
        }
      });
    }

    /// <summary>
    /// This follows the same flow as ChooseRockBot, with move code 3 sent as MOVE.
    /// </summary>
    public void ChooseScissorsBot()
    {
      rpsBttns.SetActive(false);
      new LogEventRequest()
      .SetEventKey("BOT_MOVE")
      .SetEventAttribute("MOVE", 3)
      .Send((response) =>
      {
        if (!response.HasErrors)
        {
          statusText.text = "READY???";
          if (response.ScriptData.GetString("STATUS").ToString() == "You win!")
          {

            enemyScoreInt -= 1;

            if (enemyScoreInt == 0)
            {
              flagText.text = "Victory!";
              goldGain.text = response.ScriptData.GetNumber("OLDGOLD").ToString() + " + " + response.ScriptData.GetNumber("GOLDGAIN").ToString() + " = " + response.ScriptData.GetNumber("TOTALGOLD").ToString();
            }
          }
          else if (response.ScriptData.GetString("STATUS").ToString() == "You lose!")
          {
            myScoreInt -= 1;
            if (myScoreInt == 0)
            {
              flagText.text = "Defeat!";
              goldGain.text = response.ScriptData.GetNumber("OLDGOLD").ToString() + " - " + response.ScriptData.GetNumber("GOLDGAIN").ToString() + " = " + response.ScriptData.GetNumber("TOTALGOLD").ToString();
            }
          }
          StartCoroutine(GetBattleResult(response.ScriptData.GetString("STATUS").ToString(),
                                         response.ScriptData.GetString("MYMOVE").ToString(),
                                         response.ScriptData.GetString("BOTMOVE").ToString(),
                                         response.ScriptData.GetString("ENDMATCHDATA").ToString()));
        }
        else
        {
          rpsBttns.SetActive(true);
          Debug.Log("Error Loading win or lose");
        }
      });
    }

    /// <summary>
    /// Timeline of the coroutine: the weapons are cleared, then a 2 s pause, then attack animations
    /// with "ROCK". Two 0.5 s steps add the next two words, then the weapons are revealed. After
    /// 1.5 s the result shows, about 4.5 s after the start, before the buttons or the return button
    /// appear.
    /// </summary>
    private IEnumerator GetBattleResult(string statustextIE, string myMoveIE, string enemyMoveIE, string endMatchIE)
    {
      myDummy.PrimaryMeleeWeapon = null;
      enemyDummy.PrimaryMeleeWeapon = null;
      myDummy.ChangeWeapon();
      enemyDummy.ChangeWeapon();

      yield return new WaitForSeconds(2.0f);
      myDummy.Animator.Play("Attack1H");
      enemyDummy.Animator.Play("Attack1H");
      statusText.text = "ROCK";

      yield return new WaitForSeconds(0.5f);
      statusText.text = "ROCK PAPER";

      yield return new WaitForSeconds(0.5f);
      statusText.text = "ROCK PAPER SCISSORS!";

      // Move names map to MeleeWeapon1H indexes: 0 for "Rock", 1 for "Paper", and 2 for any other
      // string. The collection therefore needs at least three entries.
      if (myMoveIE == "Rock")
      {
        myDummy.PrimaryMeleeWeapon = SpriteCollection.MeleeWeapon1H[0].Sprite;
      }
      else if (myMoveIE == "Paper")
      {
        myDummy.PrimaryMeleeWeapon = SpriteCollection.MeleeWeapon1H[1].Sprite;
      }
      else
      {
        myDummy.PrimaryMeleeWeapon = SpriteCollection.MeleeWeapon1H[2].Sprite;
      }

      if (enemyMoveIE == "Rock")
      {
        enemyDummy.PrimaryMeleeWeapon = SpriteCollection.MeleeWeapon1H[0].Sprite;
      }
      else if (enemyMoveIE == "Paper")
      {
        enemyDummy.PrimaryMeleeWeapon = SpriteCollection.MeleeWeapon1H[1].Sprite;
      }
      else
      {
        enemyDummy.PrimaryMeleeWeapon = SpriteCollection.MeleeWeapon1H[2].Sprite;
      }

      myDummy.ChangeWeapon();
      enemyDummy.ChangeWeapon();

      yield return new WaitForSeconds(1.5f);

      statusText.text = statustextIE;
      if (statustextIE == "You win!")
      {
        // The index is the already lowered counter. The first win takes the bot from 3 to 2 and
        // empties enemyLifes[2], and the third win empties enemyLifes[0].
        enemyLifes[enemyScoreInt].sprite = emptyHeart;
      }
      else if (statustextIE == "You lose!")
      {
        myLifes[myScoreInt].sprite = emptyHeart;
      }

      // "Play" keeps the match going. "Win" plays Jump for the player and Die for the bot. Any
      // other value counts as a loss, with the two animations swapped. Both endings clear the
      // status text and show the return button.
      if (endMatchIE == "Play")
      {
        rpsBttns.SetActive(true);
      }
      else if (endMatchIE == "Win")
      {
        myDummy.Animator.Play("Jump");
        enemyDummy.Animator.Play("Die");
        statusText.text = string.Empty;
        returnBttn.SetActive(true);
      }
      else
      {
        myDummy.Animator.Play("Die");
        enemyDummy.Animator.Play("Jump");
        statusText.text = string.Empty;
        returnBttn.SetActive(true);
      }
    }

    /// <summary>
    /// Both animators go back to Stand here, and the coroutine then restores the round state.
    /// </summary>
    public void ReturnToMenu()
    {
      myDummy.Animator.Play("Stand");
      enemyDummy.Animator.Play("Stand");
      StartCoroutine(GoToMenu());
    }

    private IEnumerator GoToMenu()
    {
      yield return new WaitForSeconds(0f);
      // The counters reset to 3 and hearts 0 to 2 are refilled, so each heart array needs at least
      // three entries. The weapons are cleared, the bot buttons shown, the return button hidden,
      // and the bot canvas swapped for the main menu.
      myScoreInt = 3;
      enemyScoreInt = 3;

      for (int i = 0; i < 3; i++)
      {
        myLifes[i].sprite = fullHeart;
      }

      for (int i = 0; i < 3; i++)
      {
        enemyLifes[i].sprite = fullHeart;
      }

      statusText.text = string.Empty;
      myDummy.PrimaryMeleeWeapon = null;
      enemyDummy.PrimaryMeleeWeapon = null;
      myDummy.ChangeWeapon();
      enemyDummy.ChangeWeapon();
      rpsBttns.SetActive(true);
      returnBttn.SetActive(false);
      inGameBotCanvas.SetActive(false);
      mainMenuCanvas.SetActive(true);

    }
  }
}

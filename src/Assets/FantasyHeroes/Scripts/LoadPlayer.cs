/*
 * Fills a player profile screen from GameSparks data. Awake publishes the component through a
 * static accessor. LoadThePlayer shows a banner ad and starts a tournament fetch. It then sends
 * three requests: account details, a LOAD_PLAYER event and a GET_CHESTS event. Each request's
 * callback writes only its own text fields and images, so the callbacks do not depend on which one
 * finishes first.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using System;
using UnityEngine.SceneManagement;

namespace Assets.FantasyHeroes.Scripts
{
	public class LoadPlayer : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake. Instance() returns null until this component has woken.
		/// </summary>
		static LoadPlayer instance;
		public TextMeshPro[] rankText;
		public TextMeshPro[] goldText;
		public TextMeshPro[] winsText;
		public TextMeshPro[] lossesText;
		public TextMeshPro[] displayNameText;
		/// <summary>
		/// The first entry of playerStarsText also drives the text shown in starPrice.
		/// </summary>
		public TextMeshPro[] playerStarsText;
        public TextMeshPro[] arena1TicketText;
        public TextMeshPro[] arena2TicketText;
        public TextMeshPro[] arena3TicketText;
        public TextMeshPro[] chestText;
        public TextMeshPro starPrice;
        public TextMeshPro bonusSkulliesTimer;
        public Sprite wood;
        public Sprite silver;
        public Sprite gold;
        public Sprite sapphire;
        public Sprite emerald;
        public Sprite ruby;
        public Sprite king;
        public Image rankSprite;
        /// <summary>
        /// Indexed by slot 0 to 3 in the GET_CHESTS callback, so this needs at least four entries,
        /// matched one to one with chestText.
        /// </summary>
        public Image[] chest;
        /// <summary>
        /// Entries 0 to 6 follow the chest tiers WOOD to DIAMOND, 7 is the empty-slot image and 8
        /// is COINS, so at least nine entries are needed.
        /// </summary>
        public Sprite[] chestSprite;



        public static LoadPlayer Instance ()
		{
			return instance;
		}

		void Awake ()
		{
			instance = this;
		}

		/// <summary>
		/// Each handler fills every element of its text array, so a value can be shown in several
		/// places at once.
		/// </summary>
		public void LoadThePlayer ()
		{
            AdScript.Instance().showBannerAd();
            TournamentData.Instance().getTournament();

            new AccountDetailsRequest().Send((response) =>
			{
				foreach (TextMeshPro gold in goldText)
				{
					// A missing currency is shown as 0 rather than left blank.
					gold.text = ((int)(response.Currency1.HasValue ? response.Currency1.Value : 0)).ToString();
				}
				foreach (TextMeshPro rank in rankText)
				{
					rank.text = ((int)(response.Currency2.HasValue ? response.Currency2.Value : 0)).ToString();
				}
                foreach (TextMeshPro arena1Ticket in arena1TicketText)
                {
                    arena1Ticket.text = ((int)(response.Currency4.HasValue ? response.Currency4.Value : 0)).ToString();
                }
                foreach (TextMeshPro arena2Ticket in arena2TicketText)
                {
                    arena2Ticket.text = ((int)(response.Currency5.HasValue ? response.Currency5.Value : 0)).ToString();
                }
                foreach (TextMeshPro arena3Ticket in arena3TicketText)
                {
                    arena3Ticket.text = ((int)(response.Currency6.HasValue ? response.Currency6.Value : 0)).ToString();
                }
                foreach (TextMeshPro name in displayNameText)
				{
					name.text = response.DisplayName;
				}
                // Each of these ranges is closed below and open above, and they do not overlap, so
                // at most one sprite is chosen. For example, 1500 falls in 1100 to 1799 and
                // selects gold. If Currency2 is null, every lifted comparison is false and the
                // previous sprite stays.
                if (response.Currency2 >= 0 && response.Currency2 < 500)
                {
                    rankSprite.sprite = wood;
                }
                if (response.Currency2 >= 500 && response.Currency2 < 1100)
                {
                    rankSprite.sprite = silver;
                }
                if (response.Currency2 >= 1100 && response.Currency2 < 1800)
                {
                    rankSprite.sprite = gold;
                }
                if (response.Currency2 >= 1800 && response.Currency2 < 2600)
                {
                    rankSprite.sprite = sapphire;
                }
                if (response.Currency2 >= 2600 && response.Currency2 < 3500)
                {
                    rankSprite.sprite = emerald;
                }
                if (response.Currency2 >= 3500 && response.Currency2 < 4500)
                {
                    rankSprite.sprite = ruby;
                }
                if (response.Currency2 >= 4500)
                {
                    rankSprite.sprite = king;
                }
                foreach (TextMeshPro stars in playerStarsText)
				{
					stars.text = ((int)(response.Currency3.HasValue ? response.Currency3.Value : 0)).ToString();
                    // The price is ten times the star count, so 3 stars gives "30". Zero stars
                    // also prices at "10" instead of "0". If playerStarsText is empty, starPrice
                    // is never written.
                    if (response.Currency3 == 0)
                    {
                        starPrice.text = "10";
                    }else
                    {
                        starPrice.text = ((response.Currency3.HasValue ? response.Currency3 * 10 : null)).ToString();
                    }
				}
			});
            
			new LogEventRequest().SetEventKey("LOAD_PLAYER").Send((response) =>
			{
				if (!response.HasErrors)
				{
					foreach (TextMeshPro win in winsText)
					{
						win.text = "Won: " + response.ScriptData.GetInt("WINS").ToString();
					}
					foreach (TextMeshPro lose in lossesText)
					{
						lose.text = "Lost: " + response.ScriptData.GetInt("LOSSES").ToString();
                    }
                    // The server value is read as milliseconds since the Unix epoch and turned
                    // into a UTC time.
                    double timestamp = response.ScriptData.GetLong("BONUSSKULLIESTIMER").Value;
                    System.DateTime countDownTime = new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc).AddMilliseconds(timestamp);
                    System.DateTime currentDate = System.DateTime.UtcNow;
                    // The remaining whole minutes are rounded down. For example, 90.5 minutes left
                    // shows "90 mins". Anything under one minute, or a time already passed, shows
                    // "Claim".
                    if(System.Math.Floor(countDownTime.Subtract(currentDate).TotalMinutes) > 0)
                    {
                        bonusSkulliesTimer.text = System.Math.Floor(countDownTime.Subtract(currentDate).TotalMinutes).ToString()+ " mins";
                    }else
                    {
                        bonusSkulliesTimer.text = "Claim";
                    }
                }
				else
				{
					Debug.Log("Error Loading Player Data...");
				}
            });

            new LogEventRequest().SetEventKey("GET_CHESTS").Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // Reads slot keys CHEST0 to CHEST3.
                    for (int i =0;i<4;i++)
                    {
                        if (response.ScriptData.GetString("CHEST" + i.ToString()) != null)
                        {
                            // A tier name that matches no case leaves the slot's previous sprite
                            // in place.
                            switch(response.ScriptData.GetString("CHEST" + i.ToString()))
                            {
                                case "WOOD":
                                    chest[i].sprite = chestSprite[0];
                                    break;
                                case "SILVER":
                                    chest[i].sprite = chestSprite[1];
                                    break;
                                case "GOLD":
                                    chest[i].sprite = chestSprite[2];
                                    break;
                                case "SAPPHIRE":
                                    chest[i].sprite = chestSprite[3];
                                    break;
                                case "EMERALD":
                                    chest[i].sprite = chestSprite[4];
                                    break;
                                case "RUBY":
                                    chest[i].sprite = chestSprite[5];
                                    break;
                                case "DIAMOND":
                                    chest[i].sprite = chestSprite[6];
                                    break;
                                case "COINS":
                                    chest[i].sprite = chestSprite[8];
                                    break;
                            }
                            
                            // No time value means the chest is still locked, and "0" means it is
                            // ready. Any other value leaves the slot's existing text unchanged.
                            if (response.ScriptData.GetString("CHESTTIME" + i.ToString()) == null)
                            {
                                chestText[i].text = "Unlock";
                            }else if (response.ScriptData.GetString("CHESTTIME" + i.ToString()) == "0") 
                            {
                                chestText[i].text = "Claim reward";
                            }
                        }else
                        {
                            // A missing CHEST key marks the slot as empty.
                            chest[i].sprite = chestSprite[7];
                            chestText[i].text = "Empty slot";
                        }

                    }
                }
                else
                {
                    Debug.Log("Error Loading Chest Data...");
                }
            });
        }
    }
}

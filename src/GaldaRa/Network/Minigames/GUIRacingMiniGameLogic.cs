/*
 * Drives the racing minigame's on-screen widgets: the waiting message, the three countdowns, the
 * winner banner, the spectator label, the final results panel and the ranking list. OnEnable
 * registers this instance with the shared GUI logic, takes the camera pointer transform and hides
 * the network radar. OnDisable shows the radar again. Widgets that start a new phase call HideAll
 * first so only one phase widget is visible, while the final countdown, winner banner and
 * spectator label appear over whatever is already shown. The ranking is rebuilt by a coroutine
 * that clears old rows, waits a frame, then adds one row per player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
	public class GUIRacingMiniGameLogic : MonoBehaviour
	{
		#region Constants

		private const string WAIT_COUNTDOWN_TEXT = "NEXT RACE IN {0}";

		private const string FINAL_START_COUNTDOWN_TEXT = "GO!";        
        private const string PLAYER_WON_TEXT = "{0} WON THE RACE";

        private const string FINAL_RESULT_TEXT = "Congratulations!\nYou finished the race in {0}th place.\nHere is your reward:";
        private const string REWARD_TEXT = "{0}";
        private const string RESET_COUNTDOWN_TEXT = "00:{0}";

        #endregion

		#region Inspector variables

		public UIWidget spWaitingForPlayers;
		public UIWidget spWaitCountdown;
		public UILabel lbWaitCountdownText;
		public UIWidget spStartCountdown;
		public UILabel lbStartCountdownText;
		public UIWidget spFinalCountdown;
		public UILabel lbFinalCountdownText;
        public UIWidget spPlayerWon;
        public UILabel lbPlayerWonText;
		public UIWidget spSpectatorMode;
        public UIPanel pnFinalResults;
        public UIGrid rankingGrid;
        public UILabel lbResultMessage;
        public UILabel lbReward;
        public UILabel lbResetCountdown;
        public GameObject rankingPositionPrefab;
        /// <summary>
        /// When true, LateUpdate copies the camera pointer's local rotation onto wayPointArrow
        /// every frame; nothing in this class sets it.
        /// </summary>
        [HideInInspector]public bool arrowIsActive;
        public Transform wayPointArrow;
		/// <summary>
		/// Assigned in OnEnable from guiGameLogic.cameraPointerTransform and must be non-null
		/// whenever arrowIsActive is true.
		/// </summary>
		[HideInInspector]public Transform currentCameraArrowTransform;
		[HideInInspector]public Transform currentTargetArrowTransform;
		#endregion


		#region MonoBehaviour functions

        private void OnEnable()
        {
                   
            // Registers this instance on the shared GUI logic so code holding guiGameLogic can
            // reach the racing panel.
            Manager.Instance.guiGameLogic.racingGUILogic = this;
            currentCameraArrowTransform = Manager.Instance.guiGameLogic.cameraPointerTransform;
            
            // With no sorting, rows keep child order, which is the order SetRankingData adds them,
            // so the list's order is the displayed rank.
            rankingGrid.sorting = UIGrid.Sorting.None;
            NGUITools.SetActive(Manager.Instance.guiGameLogic.pnNetworkRadar, false);
            HideAll();
        }

		private void OnDisable()
		{
            // Skips cleanup when Manager.Instance is already null, since the radar panel is
            // reached through it.
            if (Manager.Instance != null)
            {
                HideAll();
                NGUITools.SetActive(Manager.Instance.guiGameLogic.pnNetworkRadar, true);
            }

		}

		/// <summary>
		/// LateUpdate runs after all Update calls, so the arrow picks up the camera pointer's
		/// rotation for the current frame.
		/// </summary>
		void LateUpdate()
		{
			if (arrowIsActive)
			{
				wayPointArrow.localRotation = currentCameraArrowTransform.localRotation;
			}
		}
		#endregion

		#region Functions
        
		public void ShowWaitingForPlayers()
		{
			HideAll();
			NGUITools.SetActive(spWaitingForPlayers.gameObject, true);
		}

		public void HideWaitingForPlayers()
		{
			NGUITools.SetActive(spWaitingForPlayers.gameObject, false);
		}

		public void SetWaitCountdown(int value)
		{
			// Only the first call of a countdown run hides the other widgets; later ticks find the
			// widget active and just update the text.
			if (!spWaitCountdown.gameObject.activeSelf)
			{
				HideAll();
				NGUITools.SetActive(spWaitCountdown.gameObject, true);
			}

			lbWaitCountdownText.text = string.Format(Localization.Get("multiplayer_racing_countdown_wait"), value);
		}

		public void HideWaitCountdown()
		{
			NGUITools.SetActive(spWaitCountdown.gameObject, false);
		}

		public void SetStartCountdown(int value)
		{
			if (!spStartCountdown.gameObject.activeSelf)
			{
				HideAll();
				NGUITools.SetActive(spStartCountdown.gameObject, true);
			}

			// A value of 0 shows the localized finish text instead of a digit, so 3, 2, 1 are
			// followed by that text rather than "0".
			if (value == 0)
			{
				lbStartCountdownText.text = Localization.Get("multiplayer_racing_countdown_start_finish");
			}
			else
			{
				lbStartCountdownText.text = value.ToString();
			}
		}

		public void HideStartCountdown()
		{
			NGUITools.SetActive(spStartCountdown.gameObject, false);
		}

		public void SetFinalCountdown(int value)
		{
			// No HideAll here, so this countdown is layered over the widgets already visible.
			if (!spFinalCountdown.gameObject.activeSelf)
			{
				NGUITools.SetActive(spFinalCountdown.gameObject, true);
			}

			string timeText = string.Empty;
			// Pads to two digits before formatting: 7 becomes "07", 12 stays "12".
			if (value > 9)
			{
				timeText = value.ToString();
			}
			else
			{
				timeText = '0' + value.ToString();
			}

			lbFinalCountdownText.text = string.Format(Localization.Get("multiplayer_racing_countdown_finish"), timeText);
		}

		public void HideFinalCountdown()
		{
			NGUITools.SetActive(spFinalCountdown.gameObject, false);
		}      

        public void ShowPlayerWon(string playerName)
        {
            if (!spPlayerWon.gameObject.activeSelf)
            {
                NGUITools.SetActive(spPlayerWon.gameObject, true);
            }

            lbPlayerWonText.text = string.Format(Localization.Get("multiplayer_racing_player_won"), playerName);
            // Started by name, which lets StopCoroutine stop it by that name; the banner is hidden
            // 2 seconds later.
            StartCoroutine("WaitAndHidePlayerWon", 2F);
        }

        IEnumerator WaitAndHidePlayerWon(float duration)
        {
            yield return new WaitForSeconds(duration);
            HidePlayerWon();
        }

        public void HidePlayerWon()
        {
            NGUITools.SetActive(spPlayerWon.gameObject, false);
        }

        public void ShowFinalResultPanel()
        {
            HideAll();
            NGUITools.SetActive(pnFinalResults.gameObject, true);
        }

        public void HideFinalResultPanel()
        {
            NGUITools.SetActive(pnFinalResults.gameObject, false);
        }

		public void ShowSpectatorMode()
		{
			NGUITools.SetActive(spSpectatorMode.gameObject, true);
		}

		public void HideSpectatorMode()
		{
			NGUITools.SetActive(spSpectatorMode.gameObject, false);
		}

        public void SetFinalResultTextData(int position, int reward)
        {
            lbResultMessage.text = string.Format(Localization.Get("multiplayer_racing_final_result"), position.ToString());
            // Only the reward number is shown; REWARD_TEXT adds no other text.
            lbReward.text = string.Format(REWARD_TEXT, reward.ToString());
        }

        public void SetResetCountdown(int value)
        {
            // Pads to two digits before formatting: 5 gives "05" and then "00:05"; 42 gives
            // "00:42".
            string timeText = value < 10 ? "0" + value : value.ToString();
            lbResetCountdown.text = string.Format(RESET_COUNTDOWN_TEXT, timeText);
        }

        public void SetRankingData(List<NetworkPlayer> playerRanking)
        {           
            // The list is passed as the coroutine argument; building happens over two frames, not
            // within this call.
            StartCoroutine("ClearRankingWaitOneFrameAndSetData", playerRanking);            
        }

        /// <summary>
        /// Waits a frame after clearing because NGUITools.Destroy removes objects at the end of the
        /// frame during play. Without the wait, Reposition would still lay out the old rows next to
        /// the new ones. Players get positions 1, 2, 3 in list order.
        /// </summary>
        IEnumerator ClearRankingWaitOneFrameAndSetData(List<NetworkPlayer> playerRanking)
        {
            ClearRanking();
            yield return null;

            int i = 0;
            foreach (NetworkPlayer player in playerRanking)
            {
                RankingPosition r = NGUITools.AddChild(rankingGrid.gameObject, rankingPositionPrefab).GetComponent<RankingPosition>();
                r.SetNameAndPosition(player, i + 1);
                i++;
            }

            rankingGrid.Reposition();            
        }

        /// <summary>
        /// Destroys every row currently under the grid; the grid is not repositioned here.
        /// </summary>
        public void ClearRanking()
        {
            foreach (Transform t in rankingGrid.GetChildList())
            {
                NGUITools.Destroy(t.gameObject);
            }
        }

		/// <summary>
		/// Hides every phase widget, the waypoint arrow and the results panel, but leaves
		/// arrowIsActive and the ranking rows unchanged.
		/// </summary>
		private void HideAll()
		{
			NGUITools.SetActive(spWaitingForPlayers.gameObject, false);
			NGUITools.SetActive(spWaitCountdown.gameObject, false);
			NGUITools.SetActive(spStartCountdown.gameObject, false);
			NGUITools.SetActive(spFinalCountdown.gameObject, false);
			NGUITools.SetActive(spPlayerWon.gameObject, false);
			NGUITools.SetActive(wayPointArrow.gameObject, false);
            NGUITools.SetActive(pnFinalResults.gameObject, false);
			NGUITools.SetActive(spSpectatorMode.gameObject, false);
		}       

		#endregion		
	}
}

/*
 * Runs the end-of-round screen once, in Start. It adds the round's Chip, Steel and Rubber from
 * GameManage to the saved totals. CloseAnAccount then shows the win or lose panel, saves unlock
 * and star progress on a win, and clears the round counters kept in UI_GameIng. The buttons
 * replay, advance or leave through GameManage.AgainGames, and a finished video can bank the
 * materials a second time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_SettleAccounts : UIBase
{
	private void Start()
	{
		foreach (Button button in base.GetComponentsInChildren<Button>(true))
		{
			button.onClick.AddListener(delegate()
			{
				this.OnBtnClicks(button);
			});
			if (button.name == "NextLeveBtn")
			{
				// Levels are numbered from 1, so on the last level TheCurrentLevel equals the row
				// count and the next-level button is hidden.
				if (GameManage.TheCurrentLevel >= DataRead.Instance.checkpointTableRoot.links.Count)
				{
					button.gameObject.SetActive(false);
				}
			}
			if (button.name == "DoubleBtn")
			{
				if (!ASCSDKInterface.Instance.GetVideoFlag())
				{
					// The button is only greyed, not disabled; the click handler checks the video
					// flag again.
					button.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
				}
			}
		}
		// The labels show the round amounts before they are added to the saved totals.
		this._Text[0].text = GameManage.Instance.Chip.ToString();
		this._Text[1].text = GameManage.Instance.Steel.ToString();
		this._Text[2].text = GameManage.Instance.Rubber.ToString();
		// A missing total is set to the round amount instead of added to.
		PlayerPrefs.SetInt("Chip", PlayerPrefs.HasKey("Chip") ? (PlayerPrefs.GetInt("Chip") + GameManage.Instance.Chip) : GameManage.Instance.Chip);
		PlayerPrefs.SetInt("Rubber", PlayerPrefs.HasKey("Rubber") ? (PlayerPrefs.GetInt("Rubber") + GameManage.Instance.Rubber) : GameManage.Instance.Rubber);
		PlayerPrefs.SetInt("Steel", PlayerPrefs.HasKey("Steel") ? (PlayerPrefs.GetInt("Steel") + GameManage.Instance.Steel) : GameManage.Instance.Steel);
		Resources.UnloadUnusedAssets();
		this.CloseAnAccount();
		if (!PlayerPrefs.HasKey("EvaluationPanel"))
		{
			PlayerPrefs.SetInt("EvaluationPanel", 0);
		}
		// Counts every settlement, win or lose. The rating prompt appears on exactly the 30th,
		// 50th and 70th, and never after that.
		PlayerPrefs.SetInt("EvaluationPanel", PlayerPrefs.GetInt("EvaluationPanel") + 1);
		if (PlayerPrefs.GetInt("EvaluationPanel") == 30 || PlayerPrefs.GetInt("EvaluationPanel") == 50 || PlayerPrefs.GetInt("EvaluationPanel") == 70)
		{
			Evaluation.ShowEvaluation();
		}
	}

	private void CloseAnAccount()
	{
		if (GameManage.Instance.GameStatus == Game_Status.Win)
		{
			// Unlocks the next level only if there is one and it is still locked (-1, or never
			// written), so stars already earned there stay.
			if (GameManage.TheCurrentLevel < DataRead.Instance.checkpointTableRoot.links.Count && PlayerPrefs.GetInt("Leve_" + (GameManage.TheCurrentLevel + 1).ToString(), -1) == -1)
			{
				PlayerPrefs.SetInt("Leve_" + (GameManage.TheCurrentLevel + 1).ToString(), 0);
			}
			if (!PlayerPrefs.HasKey("GamesWon"))
			{
				PlayerPrefs.SetInt("GamesWon", 1);
			}
			else
			{
				PlayerPrefs.SetInt("GamesWon", PlayerPrefs.GetInt("GamesWon") + 1);
			}
			this.WinPanel.SetActive(true);
			this.LosePanel.SetActive(false);
			this.WinLogoText.text = UI_GameIng.ScoreRecord.ToString();
			// Keeps the best star count. A stored 2 stays 2 after a 1-star win, and a stored -1 is
			// replaced by this round's stars.
			PlayerPrefs.SetInt("Leve_" + GameManage.TheCurrentLevel.ToString(), (PlayerPrefs.GetInt("Leve_" + GameManage.TheCurrentLevel.ToString()) >= UI_GameIng.Tasknum) ? PlayerPrefs.GetInt("Leve_" + GameManage.TheCurrentLevel.ToString()) : UI_GameIng.Tasknum);
			int gamesWon = PlayerPrefs.GetInt("GamesWon");
			// The rating panel opens on the 5th, 15th and 30th win, only while the rate flag is
			// set and the "Ok" button has never saved EvaluateisOn.
			if (gamesWon == 5 || gamesWon == 15 || gamesWon == 30)
			{
				if (ASCSDKInterface.Instance.GetRateFlag() && !PlayerPrefs.HasKey("EvaluateisOn"))
				{
					this.Evaluate_Panel.SetActive(true);
				}
			}
			// Counts wins; it is only incremented here.
			ADSNum++;
			if (!ASCSDKInterface.Instance.GetIntersFlag())
			{
				ASCSDKInterface.Instance.ShowInters();
			}
		}
		else if (GameManage.Instance.GameStatus == Game_Status.Lose)
		{
			this.LosePanel.SetActive(true);
			this.WinPanel.SetActive(false);
			this.LoseLogoText.text = UI_GameIng.ScoreRecord.ToString();
		}
		// Stars are drawn from Tasknum on both win and lose. This loop must run before Tasknum is
		// zeroed below.
		for (int i = 0; i < UI_GameIng.Tasknum; i++)
		{
			this._Star[i].sprite = this._Sprite[1];
		}
		// Resetting these shared counters makes the next round start from zero.
		UI_GameIng.Tasknum = 0;
		UI_GameIng.ScoreRecord = 0;
		UI_GameIng.TimesRecord = 0f;
	}

	private void OnBtnClicks(Button button)
	{
		if (button.name == "ShareBtn")
		{
			AudioManage.Instance.Play(0, 0f);
			ASCSDKInterface.Instance.Share(this.Share());
			return;
		}
		if (button.name == "DoubleBtn")
		{
			AudioManage.Instance.Play(0, 0f);
			if (ASCSDKInterface.Instance.GetVideoFlag())
			{
				ASCSDKInterface.Instance.ShowVideo();
				// The callback is assigned rather than added to, so only this screen's handler
				// runs when the video ends.
				ASCSDKInterface.Instance.OnVideoCallBack = null;
				ASCSDKInterface.Instance.OnVideoCallBack = delegate(CallBackStatus CS)
				{
					// A finished video banks the round materials a second time, once; the labels
					// then show double the round amounts.
					if (CS != CallBackStatus.OnFinish)
					{
						return;
					}
					PlayerPrefs.SetInt("Chip", PlayerPrefs.HasKey("Chip") ? (PlayerPrefs.GetInt("Chip") + GameManage.Instance.Chip) : GameManage.Instance.Chip);
					PlayerPrefs.SetInt("Rubber", PlayerPrefs.HasKey("Rubber") ? (PlayerPrefs.GetInt("Rubber") + GameManage.Instance.Rubber) : GameManage.Instance.Rubber);
					PlayerPrefs.SetInt("Steel", PlayerPrefs.HasKey("Steel") ? (PlayerPrefs.GetInt("Steel") + GameManage.Instance.Steel) : GameManage.Instance.Steel);
					this._Text[0].text = (GameManage.Instance.Chip * 2).ToString();
					this._Text[1].text = (GameManage.Instance.Steel * 2).ToString();
					this._Text[2].text = (GameManage.Instance.Rubber * 2).ToString();
					// Disabling the Button component stops further clicks, so the double reward is
					// granted only once.
					button.enabled = false;
				};
				return;
			}
		}
		else
		{
			if (button.name == "AgainBtn")
			{
				AudioManage.Instance.Play(0, 0f);
				GameManage.Instance.AgainGames(true);
				return;
			}
			if (button.name == "NextLeveBtn")
			{
				AudioManage.Instance.Play(0, 0f);
				// The level number is raised before AgainGames, so the restart loads the next
				// level.
				GameManage.TheCurrentLevel++;
				GameManage.Instance.AgainGames(true);
				return;
			}
			if (button.name == "ReturnBackBtn")
			{
				AudioManage.Instance.Play(1, 0f);
				UIManager.Instance.PopPanel(true);
				GameManage.Instance.AgainGames(false);
				// Starts the AudioSource on the AudioManage object again when leaving the results.
				AudioManage.Instance.transform.GetComponent<AudioSource>().Play();
				return;
			}
			if (button.name == "Evaluate_X")
			{
				this.Evaluate_Panel.SetActive(false);
				return;
			}
			if (button.name == "Ok")
			{
				ASCSDKInterface.Instance.Evaluation();
				// Saving this key stops the win-count rating panel from opening again.
				PlayerPrefs.SetInt("EvaluateisOn", 1);
			}
		}
	}

	/// <summary>
	/// Builds a fixed set of share parameters; nothing in it depends on the round.
	/// </summary>
	private ShareParams Share()
	{
		return new ShareParams
		{
			title = "分享",
			titleUrl = "http://www.share.example/",
			sourceName = "ASCSDK出处名称",
			sourceUrl = "http://www.share.example/",
			content = "分享内容",
			url = "http://www.share.example/",
			imgUrl = "http://www.share.example/",
			dialogMode = true,
			notifyIcon = 1,
			notifyIconText = "文字",
			comment = "评论，人人网分享必须参数，不能为空"
		};
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnResume()
	{
		base.OnResume();
	}

	public override void OnPause()
	{
		base.OnPause();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public GameObject WinPanel;

	public GameObject LosePanel;

	public Text[] _Text;

	public Image[] _Star;

	public Sprite[] _Sprite;

	public Text WinLogoText;

	public Text LoseLogoText;

	public GameObject Evaluate_Panel;

	private static bool IsOnADS;

	private static int ADSNum = 0;
}

/*
 * Drives the level-select screen by wiring every button in Awake. Level buttons (children of a
 * "Leve_" parent) are painted from a saved PlayerPrefs value that is -1 for locked and otherwise
 * the stars earned; all other buttons go to OnBtnClicks. Picking an unlocked level fills the task
 * panel from DataRead tables and stores the level number in Leve, which the Begin button hands to
 * GameManage. The sign-in panel sums the stars of the five levels of the map whose name is shown
 * into X. The three reward buttons compare X with 5, 10 and 15 and record each claim under the map
 * name plus the button name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_Leve : UIBase
{
	private void Awake()
	{
		// The money panel is instantiated first, so the two panels moved to last sibling below are
		// drawn above it.
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/UI_MoneyPanel"), base.transform);
		this.SignInPanel.transform.SetAsLastSibling();
		this.TaskPanel.transform.SetAsLastSibling();
		// Passing true includes inactive objects, so buttons inside the hidden sign-in and task
		// panels also get listeners.
		foreach (Button button in base.GetComponentsInChildren<Button>(true))
		{
			if (button.transform.parent.name == "Leve_")
			{
				// The key has the form "Leve_3". UI_SettleAccounts writes the same key and the
				// Begin check reads it.
				string name = button.transform.parent.name + button.name;
				if (!PlayerPrefs.HasKey(name))
				{
					// On first run level 1 starts unlocked with 0 stars and every other level
					// starts at -1, locked.
					PlayerPrefs.SetInt(name, (button.name == "1") ? 0 : -1);
				}
				this.StarLevel(button.transform, PlayerPrefs.GetInt(name));
				// Each foreach iteration has its own button variable, so each listener reports its
				// own button.
				button.onClick.AddListener(delegate()
				{
					this.OnBtnLeveSelect(button);
				});
			}
			else
			{
				button.onClick.AddListener(delegate()
				{
					this.OnBtnClicks(button);
				});
			}
		}
		this.scrollControl = base.GetComponentInChildren<ScrollControl>();
		// ScrollControl reports the shown page through MapName, which keeps MapNameText in step
		// with scrolling.
		this.scrollControl.EventDispatchs = this.MapName;
	}

	/// <summary>
	/// A value of 0 selects the first map name and any other value the second. Later code compares
	/// MapNameText with these exact strings to decide which map is active.
	/// </summary>
	public void MapName(float num)
	{
		this.MapNameText.text = ((num == 0f) ? "城市废墟" : "村镇田野");
	}

	/// <summary>
	/// Pressing D in the editor wipes every saved key, including stars, unlocks, claimed rewards
	/// and balances; a player's build keeps them.
	/// </summary>
	private void Update()
	{
		if (Application.isEditor && Input.GetKeyDown(KeyCode.D))
		{
			PlayerPrefs.DeleteAll();
		}
	}

	/// <summary>
	/// Dispatches on the button's name through a chain of checks. A name that matches none of them
	/// does nothing.
	/// </summary>
	private void OnBtnClicks(Button button)
	{
		if (button.name == "ReturnBack")
		{
			AudioManage.Instance.Play(1, 0f);
			UIManager.Instance.PopPanel(true);
			UIManager.Instance.PushPanel("Prefab/UI/UI_Home");
			return;
		}
		if (button.name == "CarPort")
		{
			AudioManage.Instance.Play(0, 0f);
			UIManager.Instance.PopPanel(true);
			UIManager.Instance.PushPanel("Prefab/UI/UI_CarPort");
			return;
		}
		if (button.name == "Left")
		{
			AudioManage.Instance.Play(0, 0f);
			// Left and Right use the same index values, 1 and 2, that OnEnter passes.
			this.scrollControl.SetNextIndex(1, false);
			return;
		}
		if (button.name == "Right")
		{
			AudioManage.Instance.Play(0, 0f);
			this.scrollControl.SetNextIndex(2, false);
			return;
		}
		if (button.name == "X")
		{
			AudioManage.Instance.Play(1, 0f);
			this.TaskPanel.SetActive(false);
			return;
		}
		if (button.name == "SignIn")
		{
			AudioManage.Instance.Play(0, 0f);
			this.SignInPanel.SetActive(true);
			Button[] componentsInChildren = base.GetComponentsInChildren<Button>(true);
			// X is reset so that reopening the panel recounts instead of adding to the old total.
			this.X = 0;
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Button button2 = componentsInChildren[i];
				// Only levels 1 to 5 count for the first map and levels 6 to 10 for the second.
				if (button2.transform.parent.name == "Leve_" && ((this.MapNameText.text == "城市废墟" && (button2.name == "1" || button2.name == "2" || button2.name == "3" || button2.name == "4" || button2.name == "5")) || (this.MapNameText.text == "村镇田野" && (button2.name == "6" || button2.name == "7" || button2.name == "8" || button2.name == "9" || button2.name == "10"))))
				{
					string name = button2.transform.parent.name + button2.name;
					// Locked levels hold -1 and are skipped so they do not lower the total. For
					// example, stored values 3, 3, 2, -1, -1 give X = 8.
					if (PlayerPrefs.GetInt(name) >= 0)
					{
						this.X += PlayerPrefs.GetInt(name);
					}
				}
				if (button2.name == "SignIn_L" || button2.name == "SignIn_M" || button2.name == "SignIn_R")
				{
					if (this.MapNameText.text == "城市废墟")
					{
						// Child 0 of each reward button's parent is its reward icon. The icon
						// sprites differ per map, and SignIn_L keeps whatever icon it has.
						if (button2.name == "SignIn_M")
						{
							button2.transform.parent.GetChild(0).GetComponent<Image>().sprite = this.spritesArray[7];
						}
						else if (button2.name == "SignIn_R")
						{
							button2.transform.parent.GetChild(0).GetComponent<Image>().sprite = this.spritesArray[8];
						}
						// A claimed reward shows sprite 11, the same sprite the claim handlers
						// set; an unclaimed one shows sprite 12.
						if (PlayerPrefs.HasKey("城市废墟" + button2.name))
						{
							button2.GetComponent<Image>().sprite = this.spritesArray[11];
						}
						else
						{
							button2.GetComponent<Image>().sprite = this.spritesArray[12];
						}
						// Child 4 shows progress toward the threshold, for example "8/10" for
						// SignIn_M with 8 stars.
						button2.transform.parent.GetChild(4).GetComponent<Text>().text = this.X.ToString() + "/" + ((button2.name == "SignIn_L") ? "5" : ((button2.name == "SignIn_M") ? "10" : "15"));
						// Rewards not yet reached are greyed, e.g. 7 stars greys the 10 and 15
						// buttons; reached ones are set back to white.
						if ((button2.name == "SignIn_L" && this.X < 5) || (button2.name == "SignIn_M" && this.X < 10) || (button2.name == "SignIn_R" && this.X < 15))
						{
							button2.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
						}
						else
						{
							button2.GetComponent<Image>().color = Color.white;
						}
					}
					else if (this.MapNameText.text == "村镇田野")
					{
						if (button2.name == "SignIn_M")
						{
							button2.transform.parent.GetChild(0).GetComponent<Image>().sprite = this.spritesArray[6];
						}
						else if (button2.name == "SignIn_R")
						{
							button2.transform.parent.GetChild(0).GetComponent<Image>().sprite = this.spritesArray[7];
						}
						if (PlayerPrefs.HasKey("村镇田野" + button2.name))
						{
							button2.GetComponent<Image>().sprite = this.spritesArray[11];
						}
						else
						{
							button2.GetComponent<Image>().sprite = this.spritesArray[12];
						}
						button2.transform.parent.GetChild(4).GetComponent<Text>().text = (this.X.ToString() + "/" + ((button2.name == "SignIn_L") ? "5" : ((button2.name == "SignIn_M") ? "10" : "15")));
						if ((button2.name == "SignIn_L" && this.X < 5) || (button2.name == "SignIn_M" && this.X < 10) || (button2.name == "SignIn_R" && this.X < 15))
						{
							button2.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
						}
						else
						{
							button2.GetComponent<Image>().color = Color.white;
						}
					}
				}
			}
			return;
		}
		if (button.name == "Begin")
		{
			AudioManage.Instance.Play(0, 0f);
			// A locked level (-1, not level 1) does not start.
			if (DataRead.StoredDataInt("Leve_" + this.Leve, 0) == -1 && this.Leve != 1)
			{
				return;
			}
			UIManager.Instance.PopPanel(true);
			// The flag is set just before the game state is entered; it is not read in this class.
			UI_Leve.isOn = true;
			GameManage.Instance.GameStatusEnter(this.Leve);
			UIManager.Instance.PushPanel("Prefab/UI/UI_GameIng");
			return;
		}
		else if (button.name == "SignIn_L")
		{
			// X is only computed when the sign-in panel opens, so this uses the total from its
			// last opening. Below 5, the handler returns with nothing changed.
			if (this.X < 5)
			{
				return;
			}
			// The per-map claim key stops a second grant. If the reward was already claimed,
			// neither branch runs and only the claimed sprite is set again.
			if (this.MapNameText.text == "城市废墟" && !PlayerPrefs.HasKey("城市废墟" + button.name))
			{
				AudioManage.Instance.Play(2, 0f);
				PlayerPrefs.SetInt("城市废墟" + button.name, 1);
				UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/UI/X"), base.transform).GetComponent<GMPanel>().Show(button.transform.parent.GetChild(0).GetComponent<Image>().sprite, "X500");
				// A missing balance is set to 500 instead of added to.
				PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.HasKey("GoldCoins") ? (PlayerPrefs.GetInt("GoldCoins") + 500) : 500);
			}
			else if (this.MapNameText.text == "村镇田野" && !PlayerPrefs.HasKey("村镇田野" + button.name))
			{
				AudioManage.Instance.Play(2, 0f);
				PlayerPrefs.SetInt("村镇田野" + button.name, 1);
				UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/UI/X"), base.transform).GetComponent<GMPanel>().Show(button.transform.parent.GetChild(0).GetComponent<Image>().sprite, "X500");
				PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.HasKey("GoldCoins") ? (PlayerPrefs.GetInt("GoldCoins") + 500) : 500);
			}
			button.GetComponent<Image>().sprite = this.spritesArray[11];
			return;
		}
		else if (button.name == "SignIn_M")
		{
			if (this.X < 10)
			{
				return;
			}
			if (this.MapNameText.text == "城市废墟" && !PlayerPrefs.HasKey("城市废墟" + button.name))
			{
				AudioManage.Instance.Play(2, 0f);
				PlayerPrefs.SetInt("城市废墟" + button.name, 1);
				UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/UI/X"), base.transform).GetComponent<GMPanel>().Show(button.transform.parent.GetChild(0).GetComponent<Image>().sprite, "X10");
				// The first map's middle reward adds Steel, while the second map's adds Chip.
				PlayerPrefs.SetInt("Steel", PlayerPrefs.HasKey("Steel") ? (PlayerPrefs.GetInt("Steel") + 10) : 10);
			}
			else if (this.MapNameText.text == "村镇田野" && !PlayerPrefs.HasKey("村镇田野" + button.name))
			{
				AudioManage.Instance.Play(2, 0f);
				PlayerPrefs.SetInt("村镇田野" + button.name, 1);
				UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/UI/X"), base.transform).GetComponent<GMPanel>().Show(button.transform.parent.GetChild(0).GetComponent<Image>().sprite, "X10");
				PlayerPrefs.SetInt("Chip", PlayerPrefs.HasKey("Chip") ? (PlayerPrefs.GetInt("Chip") + 10) : 10);
			}
			button.GetComponent<Image>().sprite = this.spritesArray[11];
			return;
		}
		else if (button.name == "SignIn_R")
		{
			if (this.X < 15)
			{
				return;
			}
			if (this.MapNameText.text == "城市废墟" && !PlayerPrefs.HasKey("城市废墟" + button.name))
			{
				AudioManage.Instance.Play(2, 0f);
				PlayerPrefs.SetInt("城市废墟" + button.name, 1);
				UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/UI/X"), base.transform).GetComponent<GMPanel>().Show(button.transform.parent.GetChild(0).GetComponent<Image>().sprite, "X30");
				// The first map's right reward adds Rubber, while the second map's adds Steel.
				PlayerPrefs.SetInt("Rubber", PlayerPrefs.HasKey("Rubber") ? (PlayerPrefs.GetInt("Rubber") + 30) : 30);
			}
			else if (this.MapNameText.text == "村镇田野" && !PlayerPrefs.HasKey("村镇田野" + button.name))
			{
				AudioManage.Instance.Play(2, 0f);
				PlayerPrefs.SetInt("村镇田野" + button.name, 1);
				UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/UI/X"), base.transform).GetComponent<GMPanel>().Show(button.transform.parent.GetChild(0).GetComponent<Image>().sprite, "X30");
				PlayerPrefs.SetInt("Steel", PlayerPrefs.HasKey("Steel") ? (PlayerPrefs.GetInt("Steel") + 30) : 30);
			}
			button.GetComponent<Image>().sprite = this.spritesArray[11];
			return;
		}
		else
		{
			// The sign-in close button is the only name left that has an effect here.
			if (button.name == "SignInPanel_X")
			{
				AudioManage.Instance.Play(1, 0f);
				this.SignInPanel.SetActive(false);
			}
			return;
		}
	}

	private void OnBtnLeveSelect(Button button)
	{
		AudioManage.Instance.Play(0, 0f);
		// Uses the same lock rule as StarLevel: a negative value locks every level except "1".
		if (PlayerPrefs.GetInt(button.transform.parent.name + button.name) < 0 && button.name != "1")
		{
			return;
		}
		this.TaskPanel.SetActive(true);
		// Level buttons must be named by their integer level number. That number, minus one,
		// indexes the checkpoint table rows.
		this.Leve = int.Parse(button.name);
		// The goal lines use each task type, parsed as an integer, as an index into
		// DataRead.TaskDescribeArray.
		TasklinksItem tasklinksItem = this.tasklinksItem(this.Leve);
		this.TaskTextArray[0].text = "生存时间：" + DataRead.Instance.checkpointTableRoot.links[this.Leve - 1].time;
		this.TaskTextArray[1].text = DataRead.TaskDescribeArray[int.Parse(tasklinksItem.taskType1)] + ":" + tasklinksItem.taskNum1;
		this.TaskTextArray[2].text = DataRead.TaskDescribeArray[int.Parse(tasklinksItem.taskType2)] + ":" + tasklinksItem.taskNum2;
		// Clears the stars of a previously viewed level, then fills one star per earned star.
		for (int j = 0; j < 3; j++)
		{
			this.StarArray[j].sprite = this.spritesArray[2];
		}
		// The stored star count indexes StarArray directly, so it must not exceed StarArray's
		// length.
		for (int i = 0; i < PlayerPrefs.GetInt(button.transform.parent.name + button.name); i++)
		{
			this.StarArray[i].sprite = this.spritesArray[5];
		}
	}

	/// <summary>
	/// Scans every task entry for a taskId equal to the level's decimal text and keeps the last
	/// match. When nothing matches, it returns a new, empty TasklinksItem.
	/// </summary>
	private TasklinksItem tasklinksItem(int leve)
	{
		TasklinksItem result = new TasklinksItem();
		for (int i = 0; i < DataRead.Instance.taskRoot.Tasklinks.Count; i++)
		{
			if (DataRead.Instance.taskRoot.Tasklinks[i].taskId == leve.ToString())
			{
				result = DataRead.Instance.taskRoot.Tasklinks[i];
			}
		}
		return result;
	}

	/// <summary>
	/// For a locked level, levels "5" and "10" use sprite 1 and the others sprite 0, and all three
	/// star children become fully transparent. For an unlocked level the sprites are 4 and 3, and
	/// the first num stars are filled and made white. Level "1" with -1 takes the unlocked branch
	/// and its loop runs zero times.
	/// </summary>
	private void StarLevel(Transform tf, int num)
	{
		if (num == -1 && tf.name != "1")
		{
			tf.GetComponent<Image>().sprite = ((tf.name == "5" || tf.name == "10") ? this.spritesArray[1] : this.spritesArray[0]);
			for (int i = 0; i < 3; i++)
			{
				tf.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			}
		}
		else
		{
			tf.GetComponent<Image>().sprite = ((tf.name == "5" || tf.name == "10") ? this.spritesArray[4] : this.spritesArray[3]);
			for (int j = 0; j < num; j++)
			{
				Image component = tf.GetChild(j).GetComponent<Image>();
				component.sprite = this.spritesArray[5];
				component.color = Color.white;
			}
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Opens on index 1 while the highest level is below 5, otherwise on index 2.
		this.scrollControl.SetNextIndex((GameManage.Instance.GetHighestLeve() < 5) ? 1 : 2, true);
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

	public Image[] StarArray;

	/// <summary>
	/// Indices used here: 0 and 1 are locked backgrounds, 3 and 4 unlocked backgrounds, 2 an empty
	/// star, 5 a filled star, 6 to 8 reward icons, 11 claimed and 12 unclaimed.
	/// </summary>
	public Sprite[] spritesArray;

	public Text[] TaskTextArray;

	public Text MapNameText;

	private ScrollControl scrollControl;

	public static bool isOn = false;

	private float ThisMap;

	public GameObject TaskPanel;

	/// <summary>
	/// The level chosen in OnBtnLeveSelect and started by Begin.
	/// </summary>
	private int Leve;

	public GameObject SignInPanel;

	/// <summary>
	/// The star total of the current map, recomputed only when SignIn is pressed.
	/// </summary>
	private int X;
}

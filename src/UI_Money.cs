/*
 * Shows the gold and diamond balances saved in PlayerPrefs, seeding 500 gold and 200 diamonds on
 * first run. It re-reads both every FixedUpdate, so balances saved by other screens appear here.
 * The gold button replaces the top panel with UI_Hand and saves the replaced panel's name in the
 * static uIBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Money : MonoBehaviour
{
	private void Start()
	{
		foreach (Button button in base.GetComponentsInChildren<Button>(true))
		{
			button.onClick.AddListener(delegate()
			{
				this.OnBtnClicks(button);
			});
		}
		if (!PlayerPrefs.HasKey("GoldCoins"))
		{
			PlayerPrefs.SetInt("GoldCoins", 500);
		}
		if (!PlayerPrefs.HasKey("Diamond"))
		{
			PlayerPrefs.SetInt("Diamond", 200);
		}
		this.MoneyText.text = PlayerPrefs.GetInt("GoldCoins").ToString();
		this.DiamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
	}

	private void FixedUpdate()
	{
		this.MoneyText.text = PlayerPrefs.GetInt("GoldCoins").ToString();
		this.DiamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
	}

	private void OnBtnClicks(Button button)
	{
		if (button.name == "DiamondBtn")
		{
			return;
		}
		if (button.name == "MoneyBtn")
		{
			AudioManage.Instance.Play(0, 0f);
			// Pressing it while UI_Hand is already on top does nothing.
			if (UIManager.Instance.TryGetTopUIBase() != null && UIManager.Instance.TryGetTopUIBase().name == "UI_Hand(Clone)")
			{
				return;
			}
			UIBase uibase = UIManager.Instance.TryGetTopUIBase();
			if (uibase != null)
			{
				UI_Money.uIBase = uibase.name;
			}
			UIManager.Instance.PopPanel(true);
			UIManager.Instance.PushPanel("Prefab/UI/UI_Hand");
		}
	}

	public Text DiamondText;

	public Text MoneyText;

	public static string uIBase;
}

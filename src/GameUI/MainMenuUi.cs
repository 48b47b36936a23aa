/*
 * Runs the main menu. It wires the nickname, play and store controls to GameManager and the store
 * panel, and keeps the gold label in step with GoldCountChanged while enabled. On each Show it
 * swaps the progress bar for a bonus title when a bonus level is due and opens the map popup once.
 */
using System;
using System.Collections.Generic;
using GameUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random=System.Random;

namespace GameUI
{
public class MainMenuUi : UiPanelBase
{
	public ProgressBarScript progressBarScript;
	public TMP_InputField nicknameInputField;
	public Button playButton;
	public GameObject mainPanel;
	public GameObject popupPanel;
	public Button openStoreButton;
	public Button closeStoreButton;
	public GameObject storePanel;
	public GameObject bonusLevelTitle;
	public TextMeshProUGUI goldText;

	private Camera mainCamera;

	void Start()
	{
		// Cached so the store can switch the main camera off and back on.
		mainCamera = Camera.main;
		
		nicknameInputField.text = GameManager.Instance.GetPlayerName();
		nicknameInputField.onEndEdit.AddListener(GameManager.Instance.SavePlayerName);
		playButton.onClick.AddListener(GameManager.Instance.StartSearching);
		openStoreButton.onClick.AddListener(OpenStore);
		closeStoreButton.onClick.AddListener(CloseStore);

		StoreManager.Instance.InitializeStore();
		// Starts with the store closed, which also turns the main camera on.
		CloseStore();
	}

	private void OnEnable()
	{
		GameManager.GoldCountChanged += OnGoldCountChanged;
	}

	private void OnDisable()
	{
		GameManager.GoldCountChanged -= OnGoldCountChanged;
	}

	private void OnGoldCountChanged(int goldCount)
	{
		goldText.text = goldCount.ToString();
	}

	public override void Show(bool value)
	{
		base.Show(value);
		// The event is unsubscribed while disabled, so the count is read again here.
		goldText.text = GameManager.Instance.GoldCount.ToString();
		CheckForBonusLevel();
		if(!GameManager.Instance.showMapPopup)
			return;

		popupPanel.SetActive(true);
		// Cleared after showing, so the popup appears once for each time the flag is set.
		GameManager.Instance.showMapPopup = false;
	}

	public void CheckForBonusLevel()
	{
		if (GameManager.Instance.ShouldGoBonusMode())
		{
			bonusLevelTitle.SetActive(true);
			progressBarScript.gameObject.SetActive(false);
		}
		else
		{
			bonusLevelTitle.SetActive(false);
			progressBarScript.gameObject.SetActive(true);
		}
	}
	public void OpenStore()
	{
		mainPanel.SetActive(false);
		storePanel.SetActive(true);
		mainCamera.enabled = false;
	}

	public void CloseStore()
	{
		mainPanel.SetActive(true);
		storePanel.SetActive(false);
		mainCamera.enabled = true;
	}

	public string GetUserName()
	{
		return nicknameInputField.text;
	}

	/// <summary>
	/// Draws items from random positions until the input is empty, so the caller's list ends up
	/// cleared; a fixed-size list such as an array throws on RemoveAt.
	/// </summary>
	private static List<T> ShuffleList<T>(IList<T> inputList)
	{
		List<T> randomList = new List<T>();
 
		Random r = new Random();
		while (inputList.Count > 0)
		{
			var randomIndex = r.Next(0, inputList.Count); //Choose a random object in the list
			randomList.Add(inputList[randomIndex]); //add it to the new, random list
			inputList.RemoveAt(randomIndex); //remove to avoid duplicates
		}
 
		return randomList; //return the new random list
	}
}
}

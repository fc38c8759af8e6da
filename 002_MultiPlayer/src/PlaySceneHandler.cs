/*
 * Runs the play scene for both regular levels and the daily puzzle, depending on the bool passed
 * to OnEnterScene. Entering lays out the board and loads DataContainer's currentLevel into
 * puzzleCtrl. Button handlers then spend hints, replay the level or show video ads. When
 * puzzleCtrl raises its clear callback, OnClear records the result, unlocks the next level,
 * packages and modes, and may play a hint reward animation. It then opens a clear popup whose
 * close leads to the next level, a replay or another scene. Each persistent save is wrapped in a
 * PlayerPrefs "save_assert_key" marker, and video-ad use is limited through PlayerPrefs counters.
 */
using UnityEngine;
using System.Collections;
using PriveLio;
using PriveLio.Diagnostics;
using DataBuilder;
using Holoville.HOTween;

public class PlaySceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{



	public tk2dTextMesh title;
	public GameObject  topDown;
	
	public GameObject  bottom;
	public GameObject  bottomUp;
	public GameObject	bottomDown;
	public GameObject	btnBottom;
	
	
	public PuzzleCtrl puzzleCtrl;
	public tk2dTextMesh hintCountText;
	public GameObject particle;
	public GameObject particleRoot;
	public ParticleSystem crossParticle;

	public GameObject getHintRoot;
	public GameObject getItem;
	public GameObject getBox;
	public GameObject getHint;
	public GameObject getBg;
	
	public tk2dTextMesh getBgText;
	public tk2dTextMesh getBgText2;
	public tk2dTextMesh getHintCount;
	
	public GameObject hintPosition;
	public tk2dSlicedSprite hintCountBg;
	
	public GameObject btnVideoAds;
	public GameObject btnVideoAdsBadge;

	public GameObject btnRotateTutorial;

	float time;
	/// <summary>
	/// Counts replay presses since the last level load or the last hint bounce; it is zeroed in
	/// LoadLevel and again each time it reaches 2.
	/// </summary>
	int resetCount=0;
	bool isVideoAdsQuit = false;
	PriveLio.Promotion.Order videoAd;
	[SerializeField] tk2dCamera cam;
    /// <summary>
    /// True between DwattStart and the first DwattEnd, so the end event is reported only once per
    /// started stage. Being static, it is shared by every instance of this handler.
    /// </summary>
    static bool isProgressLevel = false;
	/// <summary>
	/// Turned on when the clear flow begins, so it stays up through the reward animation and
	/// popups, and turned off again by LoadLevel.
	/// </summary>
	[SerializeField] GameObject curtain;
	/// <summary>
	/// Set from the scene parameter in OnEnterScene; it selects the daily or regular branch in
	/// loading, clearing and leaving.
	/// </summary>
	bool isDailyPuzzle;
	

	void Update()
	{
		
		
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable so the static Wallet event and the puzzle callbacks
	/// reach this handler only while it is enabled.
	/// </summary>
	void OnEnable()
	{
		Wallet.itemChangedCallback += OnChangedItem;
		puzzleCtrl.onPuzzleClear += OnClear;
		puzzleCtrl.onMouseCount += OnMouseCount;
	}

	void OnDisable()
	{
		Wallet.itemChangedCallback -= OnChangedItem;
		puzzleCtrl.onPuzzleClear -= OnClear;
		puzzleCtrl.onMouseCount -= OnMouseCount;
	}

	public void DoDataExchange()
	{
		

	}

	public void OnEnterScene(object param)
	{
		// OnChangedItem ignores its arguments, so calling it with null and 0 just refreshes the
		// hint counter before play starts.
		OnChangedItem(null, 0);

		Director.Instance.bgmName = "bg_play";
		Director.Instance.BGMSetting();

		// The parameter is unboxed directly, so the caller must pass a boxed bool; null or any
		// other type throws here.
		isDailyPuzzle = (bool)param;


        if (DataContainer<Data.Root>.Data.currentPackage.isRotateMode)
        {
            btnRotateTutorial.SetActive(true);
        }
        else
        {
            btnRotateTutorial.SetActive(false);
        }

		if (isDailyPuzzle)
		{
			title.text = string.Format("{0}", DataContainer<Data.Root>.Data.currentPackage.display);
			title.Commit();
			// Daily puzzles always load with false, whereas regular levels pass their cleared
			// flag.
			LoadLevel(false);
		}
		else
		{
			title.text = string.Format("Level - {0}", DataContainer<Data.Root>.Data.currentLevel.num + 1);
			title.Commit();		
			LoadLevel(DataContainer<Data.Root>.Data.currentLevel.record.isClear);
		}

        if (DataContainer<Data.Root>.Data.currentPackage.isRotateMode && DataContainer<Data.Root>.Data.tutorialdata.record.isFirstRotate)
        {
            Scene.QueuePopup("RotateTutorialPopup");
        }

	}

	public void OnLeaveScene()
	{
		// Save guard: the assert fires if a marker from an earlier save is still stored, reporting
		// that save's call-site name. The marker is written and flushed before the save and
		// deleted only after it, so an interrupted save leaves it behind to be reported on the
		// next guarded save.
		Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
		PlayerPrefs.SetString("save_assert_key", "PlayScenehandler.OnLeaveScene");
		PlayerPrefs.Save();
		DataContainer<Data.Root>.Data.userdata.SaveContext();
		PlayerPrefs.DeleteKey("save_assert_key");
		PlayerPrefs.Save();

		Director.Instance.bgmName = "bg_title";
		Director.Instance.BGMSetting();
	}

	void InitMapInfo()
	{
		// Block cell size in world units; the row height is sizeX scaled down, e.g. 1.78 * 0.866 ≈
		// 1.541.
		float sx = 1.78f;
        BlockCoordinate.coordinate.sizeX = sx;
        BlockCoordinate.coordinate.sizeY = sx * 0.866f;
        BlockCoordinate.coordinate.width = DataContainer<Data.Root>.Data.currentLevel.width;
        BlockCoordinate.coordinate.height = DataContainer<Data.Root>.Data.currentLevel.height;

        float bannerPostionY = BlockBannerAnchor.GetBannerPositionY();

        // Moves the bottom button strip to the banner anchor's height so it stays clear of the
        // banner area.
        btnBottom.transform.localPosition = new Vector3(btnBottom.transform.localPosition.x, bannerPostionY, btnBottom.transform.localPosition.z);

        bottom.transform.localPosition = new Vector3(bottom.transform.localPosition.x, bottomDown.transform.parent.localPosition.y + bottomDown.transform.localPosition.y, bottom.transform.localPosition.z);

        // Centres the puzzle vertically halfway between topDown and bottomUp. bottomUp's parent
        // offset is added so both values are in the same space, e.g. top 10 and bottom -6 give a
        // centre of 2.
        float centerPositionY = (topDown.transform.localPosition.y + bottomUp.transform.parent.localPosition.y + bottomUp.transform.localPosition.y) / 2;
        puzzleCtrl.transform.localPosition = new Vector3(puzzleCtrl.transform.localPosition.x , centerPositionY , puzzleCtrl.transform.localPosition.z);
	}

	void LoadLevel(bool isClearPosition)
	{
		resetCount = 0;
		curtain.SetActive(false);

		if (!isDailyPuzzle)
		{
			// Page index for the level list, e.g. level num 45 / 20 = page 2. Daily puzzles skip
			// this and the later saves.
			int packageLevelCount = 20;

			Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
			PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.LoadLevel1");
			PlayerPrefs.Save();
			DataContainer<Data.Root>.Data.currentPackage.record.page = DataContainer<Data.Root>.Data.currentLevel.num / packageLevelCount;
			DataContainer<Data.Root>.Data.currentPackage.SaveContext();
			PlayerPrefs.DeleteKey("save_assert_key");
			PlayerPrefs.Save();
		}

		// Coordinates must be set before puzzleCtrl.LoadLevel builds the board from them.
		InitMapInfo();

		DwattStart();
		getHintRoot.SetActive(false);
		puzzleCtrl.LoadLevel(DataContainer<Data.Root>.Data.currentLevel, false, isClearPosition, DataContainer<Data.Root>.Data.currentPackage.isRotateMode, false);

		if (!isDailyPuzzle)
		{
			Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
			PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.LoadLevel2");
			PlayerPrefs.Save();
			// Stores the package and level as the quick-resume target, then saves user data inside
			// the same guard.
			DataContainer<Data.Root>.Data.options.record.quickPackageName = DataContainer<Data.Root>.Data.currentPackage.name;
			DataContainer<Data.Root>.Data.options.record.quickLevelIndex = DataContainer<Data.Root>.Data.currentLevel.num;
			DataContainer<Data.Root>.Data.options.SaveContext();

			DataContainer<Data.Root>.Data.userdata.SaveContext();
			PlayerPrefs.DeleteKey("save_assert_key");
			PlayerPrefs.Save();

		}

		// Refreshed on every load so the ad button reflects the current hourly allowance.
		SetVideoAdsBtn();

		
	}

    void OnClickRotateTutorial()
    {
        BMSoundHelper.Play("se_btnclick");
        Scene.QueuePopup("RotateTutorialPopup");
    }

	void OnClickReply()
	{
		puzzleCtrl.UseReply();
	
		resetCount++;

		// Every second replay bounces the hint button, then the counter starts over.
		if (resetCount == 2)
		{
			HintTongTong();
			resetCount = 0;
		}
		
		DWATTHelper.logEvent("UseReply", DataContainer<Data.Root>.Data.currentPackage.name, DataContainer<Data.Root>.Data.currentLevel.num.ToString());
	}

	void OnClickSetting()
	{
		BMSoundHelper.Play("se_btnclick");
		Scene.QueuePopup("SettingPopup");
		DWATTHelper.logEvent("UseSetting", DataContainer<Data.Root>.Data.currentPackage.name, DataContainer<Data.Root>.Data.currentLevel.num.ToString());
	}

	void OnClickHint()
	{
		BMSoundHelper.Play("se_usehint");
		// A hint is charged only if puzzleCtrl reports that it actually used one; with zero hints
		// the store popup opens instead.
		if (Wallet.GetItemCount("hint") > 0)
		{
			bool isUseHint = puzzleCtrl.UseHint();
			if (isUseHint)
			{
				Wallet.Use("hint", 1);
				Wallet.Save();
				DWATTHelper.logEvent("UseHint", DataContainer<Data.Root>.Data.currentPackage.name, DataContainer<Data.Root>.Data.currentLevel.num.ToString());
			}
		}
		else
		{
			Scene.QueuePopup("StorePopup");

		}
	}

	void OnClickVideoAds()
	{
		BMSoundHelper.Play("se_btnclick");
		DWATTHelper.logEvent("UseVideoAds", "Click", string.Empty);

		// The first use clears the first-time flag persistently and shows an explanation popup;
		// the ad plays only if that popup closes with true.
		if (DataContainer<Data.Root>.Data.tutorialdata.record.isFirstVideoAds)
		{
			Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
			PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClickVideoAds");
			PlayerPrefs.Save();
			DataContainer<Data.Root>.Data.tutorialdata.record.isFirstVideoAds = false;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
			PlayerPrefs.DeleteKey("save_assert_key");
			PlayerPrefs.Save();

			Scene.QueuePopup("VideoAdsPopup", VideoAdsPopupHandler.ZONE.PLAY_SCENE, (isOK) =>
				{
					if ((bool)isOK) ShowVideoAds();
				}
			);
		}
		else
		{
			ShowVideoAds();
		}
	}

	void OnClick_Form_Top_back()
	{
		BMSoundHelper.Play("se_btnclick");
		DwattEnd(false);

		// Closes the open stage event as a failure before leaving, so DwattEnd will not report it
		// again.
		if (isDailyPuzzle)
		{
			IntroSceneHandler.isDaily = true;
			Scene.ChangeTo("IntroScene", null);
		}
		else
		{
			Scene.ChangeTo("LevelScene", null);
		}
	}



	void OnClickLevelClear()
	{
	
	}

	void OnClickPackageClear()
	{
		
	}

	void OnClear(float playTime,int moveCount)
	{
		Debugger.Assert(playTime >= 0 , "PlaySceneHandler playTime >= 0");
		Debugger.Assert(moveCount >= 0, "PlaySceneHandler moveCount >= 0");

		// Read before isClear is set below, so it means this clear is the level's first.
		bool isFirstClear = !DataContainer<Data.Root>.Data.currentLevel.record.isClear;
		DWATTHelper.logEvent ("playTime", DataContainer<Data.Root>.Data.currentPackage.name ,DataContainer<Data.Root>.Data.currentLevel.num.ToString(),((int)playTime).ToString() );
		DWATTHelper.logEvent ("MoveCount", DataContainer<Data.Root>.Data.currentPackage.name ,DataContainer<Data.Root>.Data.currentLevel.num.ToString(),moveCount.ToString() );


		puzzleCtrl.ClearAnimation();

		if (isDailyPuzzle)
		{
			curtain.SetActive(true);

			StartCoroutine(coDailyClearPopupOpen(0.8f));
		}
		else
		{

			// Rewards one hint when the 1-based level number is a multiple of 20, the level was
			// not cleared before and it is not the package's last level. For example, num 19 in a
			// 60-level package qualifies, but num 59 does not. In that case the reward coroutine
			// opens the clear popup itself.
			bool isHintCountReward=false;

			//hint1개 지급
			if ((DataContainer<Data.Root>.Data.currentLevel.num + 1) % 20 == 0 && !DataContainer<Data.Root>.Data.currentLevel.record.isClear && DataContainer<Data.Root>.Data.currentLevel.num + 1 != DataContainer<Data.Root>.Data.currentPackage.levels.Length)
			{
				int hintCount = 1;
	            
				isHintCountReward = true;
				StartCoroutine(coTresureAnimation(hintCount, isFirstClear));
			}


			DataContainer<Data.Root>.Data.currentLevel.record.isClear = true;
			// Best records keep only improvements: a lower play time or move count replaces the
			// stored value.
			if (DataContainer<Data.Root>.Data.currentLevel.record.playTime > playTime)
			{
				DataContainer<Data.Root>.Data.currentLevel.record.playTime = playTime;
			}
			if (DataContainer<Data.Root>.Data.currentLevel.record.moveCount > moveCount)
			{
				DataContainer<Data.Root>.Data.currentLevel.record.moveCount = moveCount;
			}

			// Unlocks and saves the next level when one exists in this package.
			if (DataContainer<Data.Root>.Data.currentLevel.num + 1 < DataContainer<Data.Root>.Data.currentPackage.levels.Length)
			{
				Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
				PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClear1");
				PlayerPrefs.Save();
				DataContainer<Data.Root>.Data.currentPackage.levels[DataContainer<Data.Root>.Data.currentLevel.num + 1].record.locked = false;
				DataContainer<Data.Root>.Data.currentPackage.levels[DataContainer<Data.Root>.Data.currentLevel.num + 1].SaveContext();
				PlayerPrefs.DeleteKey("save_assert_key");
				PlayerPrefs.Save();
			}

			Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
			PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClear2");
			PlayerPrefs.Save();
			DataContainer<Data.Root>.Data.currentLevel.SaveContext();
			PlayerPrefs.DeleteKey("save_assert_key");
			PlayerPrefs.Save();

			string firstUnlockPackageNames = string.Empty;

			// The star count is refreshed after this level's save so the package, rotate and daily
			// unlock checks below see it.
			UnLockReporter.starCount = DataContainer<Data.Root>.Data.StarCount();

			for (int i=0; i < DataContainer<Data.Root>.Data.packages.Length;i++)
			{
				// Skips packages whose update number is newer than the running build's.
				if (DataContainer<Data.Root>.Data.packages[i].updateNumber > PlannerBuild.Instance.updateNumber)
					continue;

				// Each locked package that now satisfies its unlock rule is unlocked, marked as
				// newly unlocked and saved. Its display name is appended to a comma-separated list
				// for a single notice.
				if (DataContainer<Data.Root>.Data.packages[i].record.isLocked && UnLockReporter.IsSatisfy((DataContainer<Data.Root>.Data.packages[i])))
				{
					if (firstUnlockPackageNames.Length > 0)
						firstUnlockPackageNames += ", ";

					firstUnlockPackageNames += DataContainer<Data.Root>.Data.packages[i].display;


					Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
					PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClear3");
					PlayerPrefs.Save();
					DataContainer<Data.Root>.Data.packages[i].record.isLocked = false;
					DataContainer<Data.Root>.Data.packages[i].record.isNewUnlock = true;
					DataContainer<Data.Root>.Data.packages[i].SaveContext();
					PlayerPrefs.DeleteKey("save_assert_key");
					PlayerPrefs.Save();
				}
			}

			if (firstUnlockPackageNames.Length > 0)
			{

				OverlayQue.Add("QuestNoticeOverlay", new object[] { "Unlock", firstUnlockPackageNames });
			}


			// Package clear is recorded only once, when the last level is cleared and the package
			// was not already marked clear.
			bool isPackageClear = false;
			if (DataContainer<Data.Root>.Data.currentLevel.num + 1 >= DataContainer<Data.Root>.Data.currentPackage.levels.Length && !DataContainer<Data.Root>.Data.currentPackage.record.isClear)
			{
				Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
				PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClear4");
				PlayerPrefs.Save();
				DataContainer<Data.Root>.Data.currentPackage.record.isClear = true;
				DataContainer<Data.Root>.Data.currentPackage.SaveContext();
				PlayerPrefs.DeleteKey("save_assert_key");
				PlayerPrefs.Save();

				QuestReporter.PackageClear();
				QuestReporter.Crown();

				isPackageClear = true;
			}
            
            //Rotate Mode Unlock
            if (DataContainer<Data.Root>.Data.userdata.record.isRotateLocked && UnLockReporter.starCount >= Director.Instance.rotateUnlockCount)
            {
                Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
                PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClear5");
                PlayerPrefs.Save();
                DataContainer<Data.Root>.Data.userdata.record.isRotateLocked = false;
                DataContainer<Data.Root>.Data.userdata.SaveContext();
                PlayerPrefs.DeleteKey("save_assert_key");
                PlayerPrefs.Save();
                OverlayQue.Add("QuestNoticeOverlay", new object[] { "Unlock", "Rotate Mode" });
            }


            //daily Mode Unlock
            if (DataContainer<Data.Root>.Data.userdata.record.isDailyLocked && UnLockReporter.starCount >= Director.Instance.dailyUnlockCount)
			{
				Debugger.Assert(!PlayerPrefs.HasKey("save_assert_key"), PlayerPrefs.GetString("save_assert_key"));
				PlayerPrefs.SetString("save_assert_key", "PlaySceneHandler.OnClear6");
				PlayerPrefs.Save();
				DataContainer<Data.Root>.Data.userdata.record.isDailyLocked = false;
				DataContainer<Data.Root>.Data.userdata.SaveContext();
				PlayerPrefs.DeleteKey("save_assert_key");
				PlayerPrefs.Save();
				OverlayQue.Add("QuestNoticeOverlay", new object[] { "Unlock", "Daily puzzle" });
			}

			// Without a hint reward the clear popup opens here after 0.8 s; otherwise
			// coTresureAnimation opens it when the animation ends.
			if (!isHintCountReward)
			{
				curtain.SetActive(true);
				StartCoroutine(coClearPopupOpen(isFirstClear, 0.8f, isPackageClear, firstUnlockPackageNames));
			}
		}
		
	}

	IEnumerator coDailyClearPopupOpen(float time)
	{
		Debugger.Assert(time >= 0f, "PlaySceneHandler time >= 0");

		yield return new WaitForSeconds(time);

		// Any close of the daily clear popup ends the stage as a success and returns to the intro
		// scene.
		Scene.QueuePopup("DailyClearPopup", false, (isOK) =>
		{
			DwattEnd(true);
			OnCloseClearPopup();
		}
		);
	}

	IEnumerator coClearPopupOpen(bool isFirstClear, float time, bool isPackageClear, string _firstUnlockPackageNames = null)
	{
		Debugger.Assert(time >= 0f, "PlaySceneHandler time >= 0");

		yield return new WaitForSeconds(time);

		// Quest progress is reported only after the delay, just before the popup is queued.
		QuestReporter.Time();
		QuestReporter.Turn();
		QuestReporter.Clear();

		FacebookSync.RequestMessage(SYNC_KIND.SYNC_LOAD_PACKAGE, DataContainer<Data.Root>.Data.currentPackage);
		FacebookSync.RequestMessage(SYNC_KIND.SYNC_SAVE_PACKAGE, DataContainer<Data.Root>.Data.currentPackage);
		


		if (isPackageClear)
		{
			// Closing with "Ok" goes to the package scene, passing whether the package is in
			// rotate mode. Any other true close reloads the current level unplaced.
			Scene.QueuePopup("PackageClearPopup",_firstUnlockPackageNames, (isOk) =>
				{
					DwattEnd(true);

					if (isOk != null && (bool)isOk)
					{
						if (PackageClearPopupHandler.closeMessage == "Ok")
						{
                            if (DataContainer<Data.Root>.Data.currentPackage.isRotateMode)
                            {
                                Scene.ChangeTo("PackageScene", true);
                            }
                            else
                            {
                                Scene.ChangeTo("PackageScene", false);
                            }
						}
						else
						{
							LoadLevel(false);
						}

					}
				}
			);
		}
		else
		{
			// A true close hands off to OnCloseClearPopup, which reads
			// ClearPopupHandler.closeMessage to pick next or replay.
			Scene.QueuePopup("ClearPopup", isFirstClear, (isOk) =>
				{
					DwattEnd(true);

					if (isOk != null && (bool)isOk)
					{
						OnCloseClearPopup();
					}
				}
			);
		}

		// Offers data sync only when it is valid, no linked user id is stored and the 1-based
		// level number is at least 50.
		if (Director.IsValidDataSyncPopup() && !PlayerPrefs.HasKey("DATASYNC_FB_USERID") && DataContainer<Data.Root>.Data.currentLevel.num + 1 >= 50)
		{
			Scene.QueuePopup("DataSyncConnectPopup");

		}

	}

	void OnCloseClearPopup()
	{
		if (isDailyPuzzle)
		{
			IntroSceneHandler.isDaily = true;
			Scene.ChangeTo("IntroScene", null);
		}
		else
		{
			// Shows the review popup at most once per Director.isShowReviewPopup. It requires
			// neither review flag to be set, a 1-based level number that is a multiple of 20 and a
			// num above 35 (so level 40 at the earliest), and a level that is not the package's
			// last. For example, num 39 qualifies in a package of more than 40 levels.
			if (!Director.isShowReviewPopup && !DataContainer<Data.Root>.Data.tutorialdata.record.isOpendReview && !DataContainer<Data.Root>.Data.tutorialdata.record.isOpendReviewMail && (DataContainer<Data.Root>.Data.currentLevel.num + 1) % 20 == 0 && DataContainer<Data.Root>.Data.currentLevel.num > 35 && DataContainer<Data.Root>.Data.currentLevel.num + 1 < DataContainer<Data.Root>.Data.currentPackage.levels.Length && Director.IsValidReviewPopup())
			{
				Director.isShowReviewPopup = true;
				Scene.QueuePopup("ReviewPopup");
			}
			if (ClearPopupHandler.closeMessage == "Next")
			{
				// After the package's last level, "Next" goes back to the level list.
				if (DataContainer<Data.Root>.Data.currentLevel.num >= DataContainer<Data.Root>.Data.currentPackage.levels.Length - 1)
				{
					DwattEnd(false);
					Scene.ChangeTo("LevelScene", null);
				}
				else
				{
					
					// Advances currentLevel by index and reloads; a level cleared before loads in
					// its cleared layout.
					DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.currentPackage.levels[DataContainer<Data.Root>.Data.currentLevel.num + 1];
				
					title.text = string.Format("Level - {0}", DataContainer<Data.Root>.Data.currentLevel.num + 1);
					title.Commit();
					LoadLevel(DataContainer<Data.Root>.Data.currentLevel.record.isClear);
				}
			}
			else if (ClearPopupHandler.closeMessage == "Replay")
			{
				LoadLevel(false);
			}
		}
	}
	
	IEnumerator coTresureAnimation(int hintCount, bool isFirstClear)
	{
		Debugger.Assert(hintCount >= 0, "PlaySceneHandler hintCount >= 0");

		curtain.SetActive(true);

		// Plural wording is used only for counts above 1.
		string text = hintCount > 1 ? "hints" : "hint";
		getBgText.text = string.Format("You got {0} {1}!", hintCount, text);
		getBgText.Commit();

		getHintCount.text = string.Empty + hintCount;
		getHintCount.Commit();

		getHintRoot.SetActive(true);
		getBox.gameObject.SetActive(true);
		getHint.gameObject.SetActive(false);

		
		getBgText2.gameObject.transform.localScale = Vector3.one;
		getBgText.gameObject.transform.localScale = Vector3.zero;
		// Start poses for the animation: the item sits above, the banner below, and the first text
		// is hidden at zero scale.
		getItem.transform.localPosition = new Vector3(4, 15, -1); 
		getBg.transform.localPosition = new Vector3(0, -15, 0); 
		getItem.transform.localScale = Vector3.one;

		// The steps are timed by fixed waits, some shorter than their tweens, so several tweens
		// overlap.
		HOTween.To(getBg.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.2f);

		HOTween.To(getItem.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(4, 0, -1)).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.3f);


		Sequence seq = new Sequence();
		seq.Insert(0, getBox.gameObject.Bounce(0.2f,2,0.2f));
		seq.Insert(0, getBox.gameObject.ShakeRot(1f, 7));
		getBox.transform.localRotation = Quaternion.identity;
		
		
		seq.Play();

		yield return new WaitForSeconds(0.4f);


		HOTween.To(getBox.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseInBack));
		yield return new WaitForSeconds(0.1f);

		// Each reward spawns a new particle instance under particleRoot and starts it emitting.
		GameObject instance = (GameObject)Instantiate(particle);
		instance.transform.parent = particleRoot.gameObject.transform;
		instance.transform.localPosition = Vector3.zero;
		instance.GetComponent<ParticleEmitter>().emit = true;

		BMSoundHelper.Play("se_gethint");
		HOTween.To(getBgText2.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.zero));
		yield return new WaitForSeconds(0.1f);

		getBox.gameObject.SetActive(false);
		getHint.gameObject.SetActive(true);

		HOTween.To(getBgText.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.5f);

		// The item flies to the hint button's world position but keeps its own z depth.
		Vector3 newPosition = hintPosition.transform.position;
		newPosition.z = getItem.transform.position.z;
		HOTween.To(getItem.transform, 0.3f, new TweenParms().Prop("position", newPosition).Ease(EaseType.EaseInBack));
		HOTween.To(getItem.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 0.7f));
		yield return new WaitForSeconds(0.2f);


		HOTween.To(getBg.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 15, 0)).Ease(EaseType.EaseInBack));
		yield return new WaitForSeconds(0.2f);

		BMSoundHelper.Play("se_hintin");
		crossParticle.Play();
		yield return new WaitForSeconds(0.1f);

		getHintRoot.SetActive(false);

		// The hint is credited only after the animation finishes. This triggers OnChangedItem,
		// which updates the counter.
		Wallet.Gain("hint", hintCount);
		Wallet.Save();
		yield return new WaitForSeconds(0.8f);

		// Opens the clear popup with no delay and no package clear. This is consistent because the
		// reward condition excludes the last level, the only case that sets package clear.
		StartCoroutine(coClearPopupOpen(isFirstClear, 0f, false));
		
	}

	void OnMouseCount(int moveCount)
	{
		Debugger.Assert(moveCount >= 0 , "PlaySceneHandler moveCount >= 0");
        // Bounces the hint button every blockcount * 4 moves, e.g. with 5 blocks at moves 20, 40
        // and 60; zero moves never triggers it.
        if (moveCount != 0 && moveCount % (DataContainer<Data.Root>.Data.currentLevel.blockcount * 4) == 0)
        {
            HintTongTong();
        }

        
        
	}

	void HintTongTong()
	{
		hintPosition.gameObject.Bounce(1f, 2, 1f);
	}

	/// <summary>
	/// The button shows only when both the hourly allowance and the ad manager permit it. The badge
	/// marks it until the first-time flag is cleared.
	/// </summary>
	void SetVideoAdsBtn()
	{
        
		if (IsAvailableVideoAdTimes() && IsAvailableVideoAd())
		{
			if (DataContainer<Data.Root>.Data.tutorialdata.record.isFirstVideoAds)
			{
				btnVideoAdsBadge.SetActive(true);
			}
			else
			{
				btnVideoAdsBadge.SetActive(false);
			}
			btnVideoAds.SetActive(true);
			
		}
		else
		{
			btnVideoAds.SetActive(false);
		}
		
	}

	void ShowVideoAds()
	{
		if (IsAvailableVideoAdTimes() && IsAvailableVideoAd())
		{
			// The allowance is checked again here because the state may have changed since the
			// button was set.
			Platform.SetRecoverPoint("videoad");

			this.isVideoAdsQuit = true;

			PriveLio.Context.AdManager.ShowVideo("HINTVIDEO",success => {
				if (success) {
					Scene.ShowPopup("GiveHintPopup", GiveHintPopupHandler.KIND.VIDEOAD);
					DWATTHelper.logEvent("UseVideoAds", "Complete", string.Empty);

					// A completed ad counts against the hourly allowance, then the button is
					// refreshed, which may hide it.
					SetVideoAdsInfo();
					SetVideoAdsBtn();
				}
			});
			
		}
	}

	bool IsAvailableVideoAd()
	{
		return PriveLio.Context.AdManager.IsPossibleToShowVideo();
	}

	bool IsAvailableVideoAdTimes()
	{
		// Ads are allowed while fewer than 3 have been counted or an hour has passed since the
		// stored time. For example, count 3 with the stored time 30 minutes ago gives false, and
		// 61 minutes ago gives true. With no stored time the interval is about zero, so only the
		// count decides.
		int limitCount = PlayerPrefs.GetInt("PLAY_VIDEOAD_REWARD_COUNT", 0);
		string limitTime = PlayerPrefs.GetString("PLAY_VIDEOAD_REWARD_TIME", "NONE");
		if (limitTime.Equals("NONE"))
			limitTime = System.DateTime.Now.ToString();
		System.TimeSpan interval = System.DateTime.Now - System.DateTime.Parse(limitTime);
		if (interval.TotalHours >= 1 || limitCount < 3)
		{
			return true; //광고 사용 가능
		}
		return false; //광고 사용 불가능
	}

	void SetVideoAdsInfo()
	{
		int limitCount = PlayerPrefs.GetInt("PLAY_VIDEOAD_REWARD_COUNT", 0);
		string limitTime = PlayerPrefs.GetString("PLAY_VIDEOAD_REWARD_TIME", "NONE");
		// The first ever call stores now as the window start, so the interval below is about zero
		// and the count becomes 0 + 1 = 1.
		if (limitTime.Equals("NONE"))
		{
			limitTime = System.DateTime.Now.ToString();
			PlayerPrefs.SetString("PLAY_VIDEOAD_REWARD_TIME", limitTime);
			PlayerPrefs.Save();
		}
		System.TimeSpan interval = System.DateTime.Now - System.DateTime.Parse(limitTime);
		// Once an hour has passed, the window restarts from now with this ad counted as 1;
		// otherwise the count is incremented.
		if (interval.TotalHours >= 1)
		{
			//초기화후에 다시제한횟수 설정
			PlayerPrefs.SetString("PLAY_VIDEOAD_REWARD_TIME", System.DateTime.Now.ToString());
			PlayerPrefs.SetInt("PLAY_VIDEOAD_REWARD_COUNT", 1);
			PlayerPrefs.Save();
		}
		else
		{
			//count update
			PlayerPrefs.SetInt("PLAY_VIDEOAD_REWARD_COUNT", limitCount + 1);
			PlayerPrefs.Save();
		}
	}

	void OnChangedItem(InventoryItem item, int count)
	{
		// Zero hints show "+" instead of a number.
		hintCountText.text = Wallet.GetItemCount("hint") == 0 ? "+" : string.Empty + Wallet.GetItemCount("hint");

		if (hintCountText.text.Length > 1)
		{
			// The badge widens 16 units per extra character, e.g. "12" gives 56 + 16 = 72 by 56,
			// while "+" or a single digit stays 56 by 56.
			hintCountBg.dimensions = new Vector2(56 + (hintCountText.text.Length - 1) * 16, 56);
		}
		else
		{
			hintCountBg.dimensions = new Vector2(56, 56);
		}
	}

	void OnEscape()
	{
		ShowExitPopup();
	}
	
	void ShowExitPopup()
	{
		// Only a true close leaves the scene, ending the stage as a failure and returning to the
		// scene the level came from.
		Scene.QueuePopup("PlayExitPopup", null, (isOk) =>
		{
			if (isOk != null && (bool)isOk)
			{
				DwattEnd(false);

				if (isDailyPuzzle)
				{
					IntroSceneHandler.isDaily = true;
					Scene.ChangeTo("IntroScene", null);
				}
				else
				{
					Scene.ChangeTo("LevelScene", null);
				}
			}
		});

		

		this.isVideoAdsQuit = false;
	}

	void DwattStart()
	{
        // The stage event is keyed by package name and 0-based level num joined by an underscore.
        DWATTHelper.startStageEvent(DataContainer<Data.Root>.Data.currentPackage.name + "_" + DataContainer<Data.Root>.Data.currentLevel.num);
		isProgressLevel = true;
    }
    
	void DwattEnd(bool isSuccess)
	{
		// Success reports (true, 0) and failure (false, -1). Clearing the flag makes later calls
		// do nothing until the next DwattStart.
		if (isProgressLevel)
		{
			if (isSuccess)
			{
				DWATTHelper.endStageEvent(true, 0);
			}
			else
			{
				DWATTHelper.endStageEvent(false, -1);
			}
			isProgressLevel = false;
		}
    }

}

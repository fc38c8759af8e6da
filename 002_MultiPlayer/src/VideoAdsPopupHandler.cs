/*
 * Runs a popup that offers a video in exchange for hints. Entering it sets the prompt text from
 * the ZONE passed in, and the watch, close and escape actions each close the popup named
 * "VideoAdsPopup", passing true only when watching with a network connection.
 */
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Extension;
using UnityEngine;
public class VideoAdsPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	public enum ZONE
	{
		PLAY_SCENE,
		STORE_POPUP,
		EPISODE_CLEAR
	}

	[SerializeField]
	private Camera cam;

	[SerializeField]
	private GameObject curtain;

	[SerializeField]
	private tk2dTextMesh desc;
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		// The param must be a boxed ZONE (or its underlying int); any other type makes this
		// unboxing cast throw.
		ZONE zone = (ZONE)param;
		if (zone == ZONE.PLAY_SCENE || zone == ZONE.STORE_POPUP)
		{
			this.desc.text = "Watch a short video,\nand get a free hint!";
		}
		else if (zone == ZONE.EPISODE_CLEAR)
		{
			this.desc.text = "Watch a short video,\nand get 2 free hints!";
		}
		else
		{
			Debugger.Assert(false, "VideoAdsPopupHandler _ OnEnterPopup _ wrong ZONE type : " + zone);
		}
	}

	public void OnLeavePopup()
	{
	}

	private void Watch()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
		// With no network, the popup closes with the same false flag that Close and OnEscape pass.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Scene.ClosePopup("VideoAdsPopup", false);
		}
		else
		{
			Scene.ClosePopup("VideoAdsPopup", true);
		}
	}

	private void Close()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
		Scene.ClosePopup("VideoAdsPopup", false);
	}

	private void OnEscape()
	{
		// Unlike Close, this path plays no click sound.
		Scene.ClosePopup("VideoAdsPopup", false);
	}
}

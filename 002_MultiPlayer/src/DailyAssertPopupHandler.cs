/*
 * Fills a popup that tells the player why a daily puzzle can't be played: one of four locked
 * states, or already solved. The caller passes a reason string on entry, and the star counts come
 * from the Director singleton. OK and escape both close the popup by name; only OK plays a click
 * sound.
 */
using System;
using UnityEngine;

public class DailyAssertPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
  [SerializeField]
  private tk2dCamera cam;
  [SerializeField]
  private GameObject curtain;
  public tk2dTextMesh title;
  public tk2dTextMesh massage;

  public void DoDataExchange()
  {
  }

  public void OnEnterPopup(object param)
  {
    // A non-string param makes this cast throw, and a null param fails at the first Equals. An
    // unmatched reason leaves both texts as they were.
    string reason = (string) param;
    if (reason.Equals("LOCKED"))
    {
      title.text = "Locked!";
      massage.text = "This puzzle is locked.";
    }
    else if (reason.Equals("LOCKED_HARD"))
    {
      title.text = "Locked!";
      massage.text = "This puzzle is locked.\nCollect " + SingletonMonoBehaviour<Director>.Instance.dailyHardUnlockCount + " stars to play it!";
    }
    else if (reason.Equals("LOCKED_ROTATE"))
    {
      title.text = "Locked!";
      massage.text = "This puzzle is locked.\nUnlock Rotate mode to play it!";
    }
    else if (reason.Equals("LOCKED_NORMAL"))
    {
      title.text = "Locked!";
      massage.text = "This puzzle is locked.\nCollect " + SingletonMonoBehaviour<Director>.Instance.dailyNormalUnlockCount + " stars to play it!";
    }
    else if (reason.Equals("CLEARED"))
    {
      title.text = "Solved!";
      massage.text = "You had already solved it.\nCome back tomorrow and\nget more hint!";
    }
    // tk2d text meshes show new text only after Commit.
    title.Commit();
    massage.Commit();
  }

  public void OnLeavePopup()
  {
  }

  private void OnClickOk()
  {
    BMSoundHelper.Play("se_btnclick", false, 1f);
    Scene.ClosePopup("DailyAssertPopup", null);
  }

  private void OnEscape()
  {
    Scene.ClosePopup("DailyAssertPopup", null);
  }
}

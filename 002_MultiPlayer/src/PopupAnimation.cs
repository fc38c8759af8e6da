using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Shrinks a popup away and brings it back; each coroutine ends with its tween.
/// </summary>
public class PopupAnimation : MonoBehaviour
{
	public float duration = 0.2f;

	public IEnumerator CoHideAnimation()
	{
		HOTween.To(transform, duration, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
		yield return new WaitForSeconds(duration);
	}

	public IEnumerator CoShowAnimation()
	{
		HOTween.To(transform, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(duration);
	}
}

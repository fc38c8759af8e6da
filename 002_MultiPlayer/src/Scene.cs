/*
 * Keeps one scene object and a set of open popup objects, building each from its name and
 * destroying it when it is replaced or closed. ChangeTo first tears down every open popup, then
 * the old scene (OnLeaveScene runs before its object is destroyed), then builds the new scene and
 * calls OnEnterScene before DoDataExchange. ShowPopup opens a popup at once over whatever is
 * already open. QueuePopup instead puts it in a first-in-first-out queue, which OpenQueued drains
 * one popup at a time and only while no popup is open. OpenQueued runs after each queue, close and
 * scene change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens scenes and popups by name: an object NAME carrying the NAMEHandler component where the
/// game has one. Popups stack; a queued popup waits until no popup is open.
/// </summary>
public static class Scene
{
	internal class Popup
	{
		public string name;
		public object param;
		public Action<object> callback;
		public GameObject gameObject;

		public Popup(string name, object param, Action<object> callback)
		{
			this.name = name;
			this.param = param;
			this.callback = callback;
		}
	}

	internal static GameObject current;
	/// <summary>
	/// Holds open popups in opening order; ClosePopup takes the last one with a matching name, so
	/// of two open popups with the same name the newer one closes first.
	/// </summary>
	internal static List<Popup> popups = new List<Popup>();
	internal static Queue<Popup> queue = new Queue<Popup>();
	internal static bool isLocked;

	public static void ShowPopup(string name, object param = null, Action<object> callback = null)
	{
		Open(new Popup(name, param, callback));
	}

	/// <summary>
	/// Example: with popup A open, queuing B and C leaves both waiting; closing A opens B, and
	/// closing B opens C.
	/// </summary>
	public static void QueuePopup(string name, object param = null, Action<object> callback = null)
	{
		queue.Enqueue(new Popup(name, param, callback));
		OpenQueued();
	}

	public static void ClosePopup(string name, object result = null)
	{
		Popup popup = popups.FindLast(p => p.name == name);
		if (popup == null)
			return;
		Debug.Log("close " + name);
		Leave(popup);
		// The callback runs after the popup is gone but before the queue moves on, so a popup the
		// callback opens with ShowPopup keeps any queued popup waiting.
		if (popup.callback != null)
			popup.callback(result);
		OpenQueued();
	}

	public static void ChangeTo(string name, object param = null)
	{
		// The list is copied because Leave removes from it; popups closed this way never get their
		// callbacks called.
		foreach (Popup popup in popups.ToArray())
			Leave(popup);
		if (current != null)
		{
			IGameScene old = Handler<IGameScene>(current);
			if (old != null)
				old.OnLeaveScene();
			UnityEngine.Object.Destroy(current);
		}
		Debug.Log("scene " + name);
		current = Create(name);
		IGameScene scene = Handler<IGameScene>(current);
		if (scene != null)
			scene.OnEnterScene(param);
		Exchange(current);
		OpenQueued();
	}

	public static void Lock(string message = null)
	{
		isLocked = true;
		if (message != null)
			Debug.Log(message);
	}

	public static void Unlock()
	{
		isLocked = false;
	}

	public static void SendMessage<T>(string method) where T : Component
	{
		foreach (Popup popup in popups.ToArray())
		{
			T handler = popup.gameObject.GetComponent<T>();
			if (handler != null)
				handler.SendMessage(method);
		}
		if (current != null && current.GetComponent<T>() != null)
			current.SendMessage(method);
	}

	public static GameObject CurrentScene()
	{
		return current;
	}

	static void Open(Popup popup)
	{
		Debug.Log("popup " + popup.name);
		popup.gameObject = Create(popup.name);
		popups.Add(popup);
		IPopupWnd wnd = Handler<IPopupWnd>(popup.gameObject);
		if (wnd != null)
			wnd.OnEnterPopup(popup.param);
		Exchange(popup.gameObject);
	}

	static void Leave(Popup popup)
	{
		IPopupWnd wnd = Handler<IPopupWnd>(popup.gameObject);
		if (wnd != null)
			wnd.OnLeavePopup();
		popups.Remove(popup);
		UnityEngine.Object.Destroy(popup.gameObject);
	}

	static void OpenQueued()
	{
		if (popups.Count == 0 && queue.Count > 0)
			Open(queue.Dequeue());
	}

	static GameObject Create(string name)
	{
		GameObject go = new GameObject(name);
		// GetType is given the bare name, so only a handler type declared outside any namespace is
		// found, e.g. "Title" finds TitleHandler; otherwise the object stays bare.
		Type handler = typeof(Scene).Assembly.GetType(name + "Handler");
		if (handler != null && typeof(MonoBehaviour).IsAssignableFrom(handler))
			go.AddComponent(handler);
		return go;
	}

	static T Handler<T>(GameObject go) where T : class
	{
		return go.GetComponent(typeof(T)) as T;
	}

	static void Exchange(GameObject go)
	{
		IHandlerBase handler = Handler<IHandlerBase>(go);
		if (handler != null)
			handler.DoDataExchange();
	}
}

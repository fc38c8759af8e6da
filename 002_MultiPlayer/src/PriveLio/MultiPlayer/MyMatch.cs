/*
 * Holds one active MyMatchImplBase and forwards every match call to it, along with shared match
 * state: Me, Opponent, IsMaster and gameVariant. The implementation's OnRecv, OnFin and OnClose
 * events are re-raised through MyMatch's own static events. OnSend is raised by MyMatch itself
 * after Send has forwarded the message. SetActive must run before IsOpen, TypeName or any call, or
 * the null impl throws. Me and Opponent must be assigned before InitUser; in the editor
 * implementation, Open does this.
 */
using System;

using UnityEngine;
using PriveLio.Diagnostics;

namespace PriveLio.MultiPlayer
{
	public static class MyMatch
	{
		#region Public
		[System.Serializable]
		public class User
		{
			public object userData;
			public bool ready;
			/// <summary>
			/// Stores a REMATCH_ANSWER value as an int; InitUser resets it to NONE (0).
			/// </summary>
			public int rematchAnswer;
		}

		// A rematch answer sent to the other side must be YES or NO.
		public enum REMATCH_ANSWER
		{
			NONE = 0,
			YES = 1,
			NO = 2,
		}

		public static User Me;
		public static User Opponent;

		#region Event
		public static event System.Action<object> OnSend;
		public static event System.Action<object> OnRecv;
		public static event System.Action<object> OnFin;
		public static event System.Action<bool> OnClose;
		#endregion

		#endregion

		#region Variables
		private static bool isMaster;
		public static int gameVariant;
		#endregion

		#region Properties
		public static bool IsMaster
		{
			get { return isMaster; }
			set { isMaster = value; }
		}

		public static string TypeName
		{
			get { return impl.GetType().FullName; }
		}
		#endregion

		#region Interface
		private static MyMatchImplBase impl;

		public static void SetActive(MyMatchImplBase _impl) 
		{
			Debugger.Log("Match.SetActive : " + _impl.GetType().FullName);

			// Unhooks the previous implementation so its events stop reaching MyMatch listeners.
			// Passing the same instance again unhooks and rehooks it, so handlers are never
			// doubled.
			if (impl != null)
			{
				impl.OnRecv -= FireOnRecv;
				impl.OnFin	-= FireOnFin;
				impl.OnClose-= FireOnClose;
			}

			impl = _impl;
			impl.OnRecv	+= FireOnRecv;
			impl.OnFin	+= FireOnFin;
			impl.OnClose+= FireOnClose;
		}

		public static void InitUser()
		{
			Debugger.Assert(Me != null, "Match101.InitUser :: Me. is null");
			Debugger.Assert(Opponent != null, "Match101.InitUser :: Me. is null");
			
			// Clears both users' ready flags and rematch answers for a new round.
			Me.ready = false;
			Me.rematchAnswer = (int)REMATCH_ANSWER.NONE;
			Opponent.ready = false;			
			Opponent.rematchAnswer = (int)REMATCH_ANSWER.NONE;
		}

		public static bool IsOpen
		{
			get { return impl.IsOpen; }
		}
		public static void Open( int _gameVariant, Action<bool> callback ) 
		{ 
			// Kept here so the variant stays readable after Open returns.
			gameVariant = _gameVariant;
			impl.Open(_gameVariant, callback); 
		} 
		public static void Ready( object userData, object pkt, Action<User, object> callback ) 
		{ 
			Debugger.Log(">>>>>>>>>>>>MyMatch.Ready>>>>>>>>>>>>>>>>>>");
			impl.Ready(userData, pkt, callback);
			Debugger.Log("<<<<<<<<<<<<MyMatch.Ready<<<<<<<<<<<<<<<<<<");
		} 
		public static void Send( object msg ) 
		{	
			impl.Send(msg);
			// Raised only after impl.Send returns, so listeners see messages that have already
			// been forwarded.
			FireOnSend(msg);
		} 
		public static void ReMatch( bool answer, Action<bool> callback ) 
		{ 
			impl.ReMatch(answer, callback);
		} 
		public static void Close( bool opponent ) 
		{ 
			impl.Close(opponent); 
		} 
		public static void Fin( object pkt) 
		{ 
			impl.Fin(pkt);
		} 

		private static void FireOnSend( object msg )
		{
			// An event with no subscribers is null, so it is checked before invoking.
			if (OnSend != null)
				OnSend(msg);
		}

		private static void FireOnRecv( object msg )
		{
			if (OnRecv != null)
				OnRecv(msg);
		}

		private static void FireOnFin( object msg )
		{
			if (OnFin != null)
				OnFin(msg);
		}

		private static void FireOnClose( bool opponent )
		{
			if (OnClose != null)
				OnClose(opponent);
		}
		#endregion
	}
}

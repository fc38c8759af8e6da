/*
 * Runs a match with no remote peer. Opening creates both users locally, makes this side master and
 * reports success after a delay of 1 passed to TaskManager.DoSecondsAfter. Each sent command
 * except FIN is later handed back as if it had been received.
 */
using UnityEngine;
using System;

namespace PriveLio.MultiPlayer.Editor
{
	public class MyMatchEditor101 : MyMatchImplBase
	{
		protected override void OpenImpl(int _gameVariant, Action<bool> callback)
		{
			Debug.Log("MatchEditor101.OpenImpl");
			MyMatch.Me = new MyMatch.User();
			MyMatch.Opponent = new MyMatch.User();
			MyMatch.IsMaster = true;
			TaskManager.DoSecondsAfter(()=>{
				OnOpenInternal(true);
			}, 1);
		}

		protected override void CloseImpl(bool opponent)
		{
			Debug.Log("MatchEditor101.CloseImpl");
		}

		protected override void SendInternalImpl( byte cmd, object msg )
		{
			Debug.Log("MatchEditor101.SendInternalImpl : " + (PACKET)cmd);
			TaskManager.DoSecondsAfter(()=>{
				if (cmd == (byte)PACKET.READY)
				{
					var readyPacket = msg as ReadyPacket;
					MyMatch.Me.userData = readyPacket.userData;
					// On READY, the opponent gets the same user data as Me, so both sides mirror
					// the local player.
					MyMatch.Opponent.userData = readyPacket.userData;
				}
				if (cmd != (byte)PACKET.FIN)
					OnRecvInternal(cmd, msg);
			}, 1);
		}
	}
}

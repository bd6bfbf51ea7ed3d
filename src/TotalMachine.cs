/*
 * Shows Photon's online player count, rewritten every frame.
 */
using UnityEngine;

using Photon.Pun;
using UnityEngine.UI;
using Photon.Realtime;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public sealed class TotalMachine : MonoBehaviourPunCallbacks
{
	[SerializeField] private Text info;
    
	void Update(){
		info.text=PhotonNetwork.CountOfPlayers.ToString()+" Players Online";
	}
}

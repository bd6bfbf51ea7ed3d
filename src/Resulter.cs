/*
 * Fills a two-player result panel from strings and shows it.
 */
using UnityEngine;

using Photon.Pun;
using UnityEngine.UI;
using Photon.Realtime;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public class Resulter : MonoBehaviour
{
	[SerializeField] private Text p1;
	[SerializeField] private Text p2;
	
	[SerializeField] private Text r1a;
	[SerializeField] private Text r2a;
	[SerializeField] private Text r1b;
	[SerializeField] private Text r2b;
	[SerializeField] private Text r1c;
	[SerializeField] private Text r2c;
	/// <summary>
	/// data must hold at least eight entries: names, then the b row, c row and a row, each as
	/// player 1 then player 2. A negative pc value tints that c text dark red and a positive one
	/// pale cyan; zero leaves the color unchanged.
	/// </summary>
	public void Task(string[] data,int pc1,int pc2){
		if(pc1!=0){
			r1c.color=pc1<0?new Color(0.5f,0,0):new Color(0.5f,1,1);
		}
		if(pc2!=0){
			r2c.color=pc2<0?new Color(0.5f,0,0):new Color(0.5f,1,1);
		}
		gameObject.SetActive(true);
		p1.text=data[0];
		p2.text=data[1];
		r1b.text=data[2];
		r2b.text=data[3];
		r1c.text=data[4];
		r2c.text=data[5];
		r1a.text=data[6];
		r2a.text=data[7];
	}
}

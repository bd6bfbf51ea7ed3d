/*
 * Runs the lobby scene. Start fades in, sets a global noise texture, loads one of six stage files
 * at random, waits a frame, shows the CPU marker, then calls ToRoom. ToRoomIE then chooses the
 * path: single mode creates a hidden one-player room, spectators join a room whose "starting" is
 * true, and players join one whose "starting" is false. If no room matches, spectators go back to
 * the title and players create an open room. OnJoinedRoom hands control to TotalManager.InGame.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// ロビーの総合監督
/// </summary>
public class TotalLobby : MonoBehaviourPunCallbacks
{
    [SerializeField]
    Texture2D noiz;

    public void GoTitle()
    {
        PhotonNetwork.LeaveRoom();
        Sound2.PlaySE("back");
        SceneManager.LoadScene("CrashTitle");
    }

    private IEnumerator Start()
    {
        FaderWork.Work(true);
        Shader.SetGlobalTexture("_NoizTex", noiz);
        // The integer overload excludes 6, so each of the six stages has an equal chance.
        switch (Random.Range(0, 6))
        {
            
            case 0:
                Rez.LoadJson("Luxembourg");
                break;
            case 1:
                Rez.LoadJson("heban");
                break;
            case 2:
                Rez.LoadJson("cleanse");
                break;
            case 3:
                Rez.LoadJson("emeraldgreen");
                break;
            case 4:
                Rez.LoadJson("solticeIII");
                break;
            case 5:
                Rez.LoadJson("wasteland");
                break;
        }
        yield return null;

        cpu.SetActive(isCPU);
        ToRoom();
    }

    Hashtable hashtableRoom = new Hashtable();

    /// <summary>
    /// Connects to the "jp" region only when the client is freshly created, and gives it a random
    /// nickname from 0 to 9999 if it has none. If the client is still in a room, it leaves instead.
    /// It then polls every frame until the client reaches the master server and joins the lobby,
    /// and only then calls ToRoom. If either state is never reached, the loops wait forever.
    /// </summary>
    IEnumerator CommonLoginMethod()
    {
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "jp";
        if (PhotonNetwork.NetworkClientState==global::Photon.Realtime.ClientState.PeerCreated)
        {
            PhotonNetwork.ConnectUsingSettings();
            if(PhotonNetwork.NickName==null || PhotonNetwork.NickName == "")
            {
                PhotonNetwork.NickName = Random.Range(0, 10000).ToString();
            }
        }else if (PhotonNetwork.InRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        while(PhotonNetwork.NetworkClientState != global::Photon.Realtime.ClientState.ConnectedToMasterServer)
        {
            yield return null;
        }
        PhotonNetwork.JoinLobby();
        while(PhotonNetwork.NetworkClientState != global::Photon.Realtime.ClientState.JoinedLobby)
        {
            yield return null;
        }
        ToRoom();
    }

    [SerializeField]
    GameObject cpu;

    /// <summary>
    /// These flags are static, so they keep their values across scene loads.
    /// </summary>
    public static bool isCPU = false;
    public static bool isWatching = false;
    public void ToRoom()
    {
        // ToRoomIE later replaces this name with UserNameUtil.MyNamer.
        PhotonNetwork.LocalPlayer.NickName = CZMenu.myname;

        hashtableRoom = new Hashtable();
        hashtableRoom["oldTime"] = PhotonNetwork.ServerTimestamp;
        hashtableRoom["startTime"] = PhotonNetwork.ServerTimestamp;

        StartCoroutine(ToRoomIE());
    }
    public void ExitRoom()
    {
        Sound2.PlaySE("back");
        ExitRoom2();

    }

    /// <summary>
    /// Ends the game in TotalManager before leaving the room and loading the title scene.
    /// </summary>
    public void ExitRoom2()
    {
        maingame.ExitGame();
        PhotonNetwork.LeaveRoom();

        SceneManager.LoadScene("CrashTitle");

    }


    IEnumerator ToRoomIE()
    {
        PhotonNetwork.LocalPlayer.NickName = UserNameUtil.MyNamer;

        if (TotalManager.singleMode)
        {
            InNewRoom(true);
        }else if (isWatching)
        {
            Hashtable exp = new Hashtable();
            exp.Add("starting", true);

            // An expected max player count of 0 matches rooms of any size. The filter works
            // because "starting" is listed for the lobby in InNewRoom.
            PhotonNetwork.JoinRandomRoom(exp, 0);
        }
        else
        {
            Hashtable exp = new Hashtable();
            exp.Add("starting", false);

            PhotonNetwork.JoinRandomRoom(exp, 0);
        }
        yield return null;
    }

    [SerializeField]
    TotalManager maingame;

    public override void OnJoinedRoom()
    {
        // Only the master client seeds these properties, and only when startTime is missing, so
        // players who join later keep the room's existing values.
        if(PhotonNetwork.IsMasterClient && !PhotonNetwork.CurrentRoom.CustomProperties.ContainsKey("startTime")){
            hashtableRoom = new Hashtable();
            hashtableRoom["starting"] = false;
            hashtableRoom["startTime"] = PhotonNetwork.ServerTimestamp;

            PhotonNetwork.CurrentRoom.SetCustomProperties(hashtableRoom);
        }
        maingame.InGame();
    }

    /// <summary>
    /// With privater true, the room holds one player and is closed and hidden from matchmaking.
    /// Otherwise it is open and visible to up to 10 players. The null name lets the server assign
    /// one.
    /// </summary>
    private void InNewRoom(bool privater)
    {
        RoomOptions ropt=new RoomOptions { MaxPlayers = 20, CustomRoomPropertiesForLobby = new string[] { "starting"} ,CustomRoomProperties = new Hashtable() {{ "starting", 0}} };
        if (privater) {
            ropt.MaxPlayers = 1;
            ropt.IsOpen = false;
            ropt.IsVisible = false;


        }
        else
        {
            ropt.MaxPlayers = 10;
            ropt.IsOpen = true;
            ropt.IsVisible = true;
        }

        Random.Range(0, 16777215);
        PhotonNetwork.CreateRoom(null,ropt);
    }
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        // Spectators never create rooms, so when no running match exists they return to the title.
        if (isWatching)
        {
            Sound2.PlaySE("out");
            SceneManager.LoadScene("CrashTitle");
            return;
        }
        InNewRoom(false);
    }

    private void Update()
    {



        // The C key flips the CPU opponent flag and shows or hides its marker to match.
        if (Input.GetKeyDown(KeyCode.C))
        {
            isCPU = !isCPU;
            Sound2.PlaySE("decide");
            cpu.SetActive(isCPU);
        }
        Rez.ManualUpdate();
    }
}

/*
 * Wraps a TCPConnection that Awake adds to the same GameObject. Every FixedUpdate it polls that
 * connection and raises onSocketResponse with each non-empty reply. SendToServer passes text
 * straight through to it.
 */
using UnityEngine;

public class SocketScript : MonoBehaviour {
	public delegate void ON_SOCKET_RESPONSE(string result);
	public event ON_SOCKET_RESPONSE onSocketResponse;
	
	private TCPConnection myTCP;
	private string serverMsg;

	public string msgToServer;
	// Use this for initialization
	void Awake () {
		myTCP = gameObject.AddComponent<TCPConnection>();
	}

	void Start () {

	}
	
	void FixedUpdate () {
		SocketResponse();
	}

	void SocketResponse(){
			string response = myTCP.readSocket();
			if(response != string.Empty && onSocketResponse != null){
				onSocketResponse(response);
			}
	}

	public void SendToServer(string str){
		myTCP.writeSocket(str);
	}
}

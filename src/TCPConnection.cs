using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Line transport polled by SocketScript, built on the SocketClient of the same object: the lines
/// SocketClient hands out are queued and readSocket gives them back one a call, string.Empty when
/// none is waiting. Connecting is left to whoever sets up that SocketClient.
/// </summary>
public class TCPConnection : MonoBehaviour {
	private SocketClient socketClient;
	private Queue<string> lines = new Queue<string>();

	void Awake () {
		socketClient = GetComponent<SocketClient>();
		socketClient.onSocketResponse += OnSocketResponse;
	}

	void OnDestroy () {
		if(socketClient != null) {
			socketClient.onSocketResponse -= OnSocketResponse;
		}
	}

	void OnSocketResponse(string result) {
		lines.Enqueue(result);
	}

	public string readSocket() {
		if(lines.Count == 0) {
			return string.Empty;
		}
		return lines.Dequeue();
	}

	public void writeSocket(string dataToSend) {
		socketClient.writeSocket(dataToSend);
	}
}

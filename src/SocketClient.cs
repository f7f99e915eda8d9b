/*
 * Keeps one TCP connection to a game server and turns its byte stream into newline-separated text
 * messages. SetupServer connects synchronously and starts an asynchronous receive loop. That
 * loop's callback runs off the main thread, decodes the bytes as UTF-8 and queues each finished
 * line in messages. FixedUpdate, on the main thread, hands the queued lines to onSocketResponse in
 * arrival order and removes them. writeSocket sends one line ending in CRLF, and closeSocket shuts
 * the socket down and disconnects asynchronously.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.IO;
using System.Collections;

public class SocketClient : MonoBehaviour {
	private Socket _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
	private byte[] _recieveBuffer = new byte[8142];
	/// <summary>
	/// Finished lines waiting for the main thread. The receive callback adds to it and FixedUpdate
	/// removes from it, each under a lock.
	/// </summary>
	private ArrayList messages = new ArrayList();
	/// <summary>
	/// Text of the current line so far. It carries over between receives until a newline byte
	/// arrives.
	/// </summary>
	private string socketResponse = string.Empty;
	// Keeps the first bytes of a character that is split between bytes or between receives.
	private Decoder utf8Decoder = System.Text.Encoding.UTF8.GetDecoder();
	/// <summary>
	/// Large enough for the output of one completed UTF-8 sequence: a single char, or a surrogate
	/// pair for a four-byte sequence.
	/// </summary>
	private char[] utf8Chars = new char[2];
	public string conName = string.Empty;
	public string conHost = "192.168.1.43";
	public int conPort = 8007;
	/// <summary>
	/// Set after a successful connect. closeSocket acts only while this is true, and it is cleared
	/// when the disconnect finishes or the shutdown throws.
	/// </summary>
	public bool socketReady;

	public delegate void ON_SOCKET_RESPONSE_FAIL(string result);
	public event ON_SOCKET_RESPONSE_FAIL onSocketResponseFail;
	public delegate void ON_SOCKET_RESPONSE(string result);
	public event ON_SOCKET_RESPONSE onSocketResponse;
	public delegate void ON_SOCKET_CONNECT_FAIL(string result);
	public event ON_SOCKET_RESPONSE onSocketConnectFail;

	public void FixedUpdate() {
		// An exception from one handler is swallowed so the remaining messages are still
		// delivered. Only the messages passed on are removed: the receive thread may add more meanwhile.
		if(messages.Count > 0 && onSocketResponse != null) {
			int count = messages.Count;
			for(int i=0; i<count; i++){
				try{
					onSocketResponse(messages[i].ToString());
				}catch (Exception){}
			}
			lock(messages){ messages.RemoveRange(0, count); }
		}
	}

	public void SetupServer() {
		try {
			if(_clientSocket==null){
				_clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			}
			// A host given as the literal text null also counts as missing. The socket is dropped,
			// so the next SetupServer creates a new one.
			if(conHost == null || conHost == "null"){
				if(onSocketConnectFail != null){
					onSocketConnectFail("Got the ip null from the server");
				}
				_clientSocket = null;
				return;
			}
			// Hosts containing this name are resolved through DNS; anything else must parse as an
			// IP address. Both connect on conPort.
			if(conHost.IndexOf("fenvalio") > -1){
			_clientSocket.Connect(conHost, conPort);
			}else{
			_clientSocket.Connect(new IPEndPoint(IPAddress.Parse(conHost), conPort)); 
			}
			socketReady = true;
			// Cleared before receiving starts, so lines left over from an earlier connection are
			// not delivered after a reconnect.
			messages.Clear();
			_clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
			
		} catch (SocketException ex) {
			if(onSocketConnectFail != null){
				onSocketConnectFail(ex.Message);
				_clientSocket = null;
			}
		}
	}

	private void ReceiveCallback(IAsyncResult AR) {
		SocketError errorCode;
		int received = _clientSocket.EndReceive(AR, out errorCode);
		// Zero bytes means the peer closed the connection. Returning without calling BeginReceive
		// again ends the receive loop.
		if(received <= 0) {
			return;
		}
		byte[] dataBuf = new byte[received];
		Buffer.BlockCopy(_recieveBuffer, 0, dataBuf, 0, received);
		for (int i = 0; i < dataBuf.Length; i++) 
		{
			// Byte 10 ends a message, and empty lines are not queued. For example, the bytes a, b,
			// 10, c queue "ab" and leave "c" pending for the next receive. A carriage return is
			// not stripped and stays in the text.
			if(dataBuf[i]!=10){
				// Bytes are fed to the decoder one at a time. For a two-byte character, the first
				// call yields no chars and the second yields the whole character.
				socketResponse = socketResponse + new string(utf8Chars, 0, utf8Decoder.GetChars(dataBuf, i, 1, utf8Chars, 0));
			}else {
				if(socketResponse!=string.Empty ){
					lock(messages){ messages.Add(socketResponse); }
				}
				socketResponse =string.Empty;
			}
		}
		// Re-arms the receive loop with the same buffer, which is safe because its bytes have
		// already been copied out.
		_clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
	}
	
	public void writeSocket(string dataToSend) {
		// A CRLF terminator is appended here, while incoming lines are split on LF alone.
		dataToSend = dataToSend + "\r\n";
		byte[] outputBuffer = System.Text.Encoding.UTF8.GetBytes(dataToSend);
		SocketAsyncEventArgs args = new SocketAsyncEventArgs();
		args.SetBuffer(outputBuffer, 0, outputBuffer.Length);
		// The send is not awaited and has no completion handler.
		_clientSocket.SendAsync(args);
	}
	
	public void closeSocket(){
		if(socketReady){
			try{
				_clientSocket.Shutdown(SocketShutdown.Both);
				// Passing true to BeginDisconnect lets the same socket object be used for a later
				// connect.
				_clientSocket.BeginDisconnect(true, new AsyncCallback(DisconnectCallBack), null);
			}catch(SocketException) {
				socketReady = false;
			}
		}
	}

	private void DisconnectCallBack(IAsyncResult AR) {
		// Runs on a thread-pool thread, so socketReady changes outside the main loop.
		_clientSocket.EndDisconnect(AR);
		socketReady = false;
	}
}

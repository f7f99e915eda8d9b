/// <summary>
/// One line of the table chat.
/// </summary>
public class TpChatMsg {
	public	string	playerName;
	public	string	msg;
}

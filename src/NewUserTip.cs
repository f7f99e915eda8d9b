/// <summary>
/// One new-user tip: its text and where the tooltip is placed on the table screen.
/// </summary>
public class NewUserTip {
	public	float	xPos;
	public	float	yPos;
	public	string	tipMsg;
}

/// <summary>
/// Round states in the order a round runs through them. The order matters: PlayerCtrl treats
/// every state from CardDealingEnd (6) on as cards dealt.
/// </summary>
public enum TableStates {
	Idle,
	WaitingForPlayers,
	RoundCountDownStart,
	BootCollectionStart,
	BootCollectionEnd,
	CardDealingStart,
	CardDealingEnd,
	TurnInProgress,
	GameOver
}

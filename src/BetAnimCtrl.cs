/*
 * Animates one bet chip from a player's seat to a fixed spot, then hands off to the gameplay
 * manager. Start writes the table's last bet into the ChipsVal label. It then picks start and end
 * points by the name of the great-grandparent and enables a TweenPosition between them.
 * OnBetChipanimCompleted asks the GameplayManager five levels up to play the pot chip animation
 * and the boot sound, then destroys the chip.
 */
using UnityEngine;

public class BetAnimCtrl : MonoBehaviour {

	float	StartX;
	float	StartY;

	float	EndX;
	float	EndY;

	// Use this for initialization
	void Start () {
		UpdatePosition ();
	}

	void UpdatePosition () {
		transform.FindChild("ChipsVal").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.table.turnData.last_bet);

		// If the great-grandparent is not named Player1 to Player5, all four coordinates keep
		// their default of zero, so the chip tweens from the local origin to itself.
		if(transform.parent.parent.parent.name == "Player1"){
			StartX = -83; StartY = -133;
			EndX = -406; EndY = -180;
		}else if(transform.parent.parent.parent.name == "Player2"){
			StartX = -83; StartY = -133;
			EndX = -637; EndY = 44;
		}else if(transform.parent.parent.parent.name == "Player3"){
			StartX = -80; StartY = -132;
			EndX = -113; EndY = 180;
		}else if(transform.parent.parent.parent.name == "Player4"){
			StartX = -83; StartY = -133;
			EndX = 363; EndY = 44;
		}else if(transform.parent.parent.parent.name == "Player5"){
			StartX = -83; StartY = -133;
			EndX = 144; EndY = -181;
		}
		
		PlayBetChipAnimation ();
	}

	void PlayBetChipAnimation () {
		// The z of -101 is the same for the position, from and to, so the tween moves the chip
		// only in x and y.
		transform.localPosition = new Vector3(StartX,StartY,-101.0f);
		
		// Reset rewinds the tween, so enabling it plays from the start of its duration to the new
		// end point.
		transform.GetComponent<TweenPosition>().Reset();
		transform.GetComponent<TweenPosition>().from = new Vector3(StartX,StartY,-101.0f);
		transform.GetComponent<TweenPosition>().to = new Vector3(EndX,EndY,-101.0f);
		transform.GetComponent<TweenPosition>().enabled = true;
	}

	void OnBetChipanimCompleted () {
		transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlayPotChipsAnim();

		transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().PlaySound("boot");

		Destroy(gameObject);
	}

}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Deals one card at a time, round by round, to each seat that is not Idle, then reports completion
/// to GameplayManager.
/// </summary>
public class CardDistAnimCtrl : MonoBehaviour {

	bool				isAnimComplete;
	int					SeatIndexCounter;
	/// <summary>
	/// Frames before the first step; later steps wait 14 frames.
	/// </summary>
	int					counter			=	7;
	int					round			=	1;
	int					cardNum			=	1;

	List<int>			SeatIndex		=	new List<int>();

	// Use this for initialization
	void Start () {
		//If sound is turned off disable the audio components
		if(!GameManager.Instance.player.prefrences.soundOn){
			transform.FindChild("Card_1_3").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_1_1").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_1_2").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_1_4").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_1_5").GetComponent<AudioSource>().enabled = false;
			
			transform.FindChild("Card_2_1").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_2_2").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_2_3").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_2_4").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_2_5").GetComponent<AudioSource>().enabled = false;
			
			transform.FindChild("Card_3_1").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_3_2").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_3_3").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_3_4").GetComponent<AudioSource>().enabled = false;
			transform.FindChild("Card_3_5").GetComponent<AudioSource>().enabled = false;
		}


		//Set backside texture of card if variation is Joker (1 1s cards to be shown with joker image)
		if(GameManager.Instance.table.variation == "Joker"){
			transform.FindChild("Card_1_1").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/BlurryJoker")	as	Texture;
			transform.FindChild("Card_1_2").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/BlurryJoker")	as	Texture;
			transform.FindChild("Card_1_3").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/BlurryJoker")	as	Texture;
			transform.FindChild("Card_1_4").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/BlurryJoker")	as	Texture;
			transform.FindChild("Card_1_5").GetComponent<UITexture>().mainTexture = Resources.Load("Cards/BlurryJoker")	as	Texture;
		}


		//Create a list of playing players' seat index
		for(int i=0; i < transform.parent.FindChild("Table").GetComponent<GameTableCtrl>().seatList.Count; i++){
			// Idle players are skipped and receive no cards; a null state throws here.
			if(transform.parent.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].GetComponentInParent<PlayerCtrl>().PlayerData.state.Equals("Idle")){
				continue;
			}


			// Seat numbers come from names Player1 to Player5 and select Card_<round>_<seat>
			// children.
			SeatIndex.Add(int.Parse(transform.parent.FindChild("Table").GetComponent<GameTableCtrl>().seatList[i].name.Replace("Player",string.Empty)));
		}

		// Sorted so cards go out in ascending seat order whatever the seatList order.
		SeatIndex.Sort();

		//Since we are showing only one card as first blur effect goes away on placing the next card so initialize with showing card_1_x
		round = 1;

		//Set first card visibility to on
		if(SeatIndex.Count > 0 && (SeatIndexCounter >=0 && SeatIndexCounter < SeatIndex.Count)){
			cardNum = SeatIndex[SeatIndexCounter];
			string lCardName	=	"Card_" + round.ToString() + "_" + cardNum.ToString();
			transform.FindChild(lCardName).gameObject.SetActive(true);
		}else{
			//If no players playing don't run the animation and instead call OnDistAnimComplete
			isAnimComplete = true;
			transform.parent.GetComponent<GameplayManager>().OnCardDistAnimCompleted();
			return;
		}

	}

	void Update () {
		if(isAnimComplete){
			return;
		}

		counter--;
		if(counter <= 0){
			// After the last seat, wraps to the first and starts the next round.
			SeatIndexCounter	++;
			if(SeatIndexCounter >= SeatIndex.Count){
				round++;
				SeatIndexCounter	=	0;
			}

			if(SeatIndex.Count > 0 && (SeatIndexCounter >=0 && SeatIndexCounter < SeatIndex.Count)){
				cardNum	=	SeatIndex[SeatIndexCounter];
				// With seats 2 and 4: Card_1_2, Card_1_4, Card_2_2, Card_2_4, Card_3_2, Card_3_4,
				// then round 4 ends it. That is six cards, 14 frames apart.
				if(round > 3){	//Max three cards to be shown for each player, so no more card to be placed after 3rd have been move to its destination
					// Stops Update from dealing again.
					isAnimComplete = true;
					round = 1;
					cardNum = 1;
					counter = 14;
					

					//if Hukam its the time to add Hukam card
					//On card animation completion callback to gameplaymanager, so that GameManager can start listening to server messages
					if(GameManager.Instance.table.variation == "Hukam") {
						// The Hukam card is added before the completion callback.
						transform.parent.GetComponent<GameplayManager>().AddHukamCardAnimation();
					}
					transform.parent.GetComponent<GameplayManager>().OnCardDistAnimCompleted();	//callback to gameplaymanager
					return;
				}
				
				string lCardName	=	"Card_" + round.ToString() + "_" + cardNum.ToString();
				transform.FindChild(lCardName).gameObject.SetActive(true);
				counter = 14;
			}else{	//If no players playing don't run the animation and instead call OnDistAnimComplete
				transform.parent.GetComponent<GameplayManager>().OnCardDistAnimCompleted();
			}
		}
	}

}

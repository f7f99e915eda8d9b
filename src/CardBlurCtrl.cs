/*
 * Swaps a card's blurred texture for its final image once the blur ends. In the Joker variation,
 * Card_1_1 to Card_1_5 load the Joker texture; every other card takes the GameplayManager's
 * CardTexture.
 */
using UnityEngine;

public class CardBlurCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void OnBlurCompletion () {
		if(GameManager.Instance.table.variation == "Joker"){
			if(name == "Card_1_1" || name == "Card_1_2" || name == "Card_1_3" || name == "Card_1_4" || name == "Card_1_5"){
				transform.GetComponent<UITexture>().mainTexture = Resources.Load("Cards/Joker")	as	Texture;
			}else{
				transform.GetComponent<UITexture>().mainTexture = transform.parent.parent.GetComponent<GameplayManager>().CardTexture;
			}
		}else{
			transform.GetComponent<UITexture>().mainTexture = transform.parent.parent.GetComponent<GameplayManager>().CardTexture;
		}
	}

}

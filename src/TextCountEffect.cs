/*
 * Shows a chip total in the UILabel on the same object; AddChips adds to it and shows the
 * formatted sum at once.
 */
using UnityEngine;
using System.Collections;

public class TextCountEffect : MonoBehaviour {

	public long currentChips = 0;
	private long chipsToAdd = 0;

	private bool chipsAddRoutine = true;
	// Use this for initialization
	void Start () {
	
	}

	public void AddChips(long howMuch)
	{
		currentChips += howMuch;
		GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(currentChips);
	}
	
	void FixedUpdate () {
		if(chipsToAdd > 0)
			StartCoroutine(IncreaseChipsBuffer());	
	}
	
	IEnumerator IncreaseChipsBuffer() {
		if(chipsAddRoutine) {
			chipsAddRoutine = false;
			// Each step halves the remainder above 10, then subtracts one, so 100 shows as total
			// minus 50, 25, 12, 6, 5...; chipsAddRoutine limits steps to one per 0.032 s.
			if(chipsToAdd > 10)
				chipsToAdd = chipsToAdd/2;
			else
				chipsToAdd--;
			long diff = currentChips - chipsToAdd;
			GetComponent<UILabel>().text = string.Format("{0:n0}",diff);
			yield return new WaitForSeconds(0.032f);
			chipsAddRoutine = true;
		}
	}
}

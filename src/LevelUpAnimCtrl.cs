/*
 * Plays a star-trail animation. Start schedules PlayChipTrailAnimation once per second. Each run
 * resets five StarGlow children to the origin, aims their tweens at (-370, 440) and arms Update.
 * Update then starts one star per frame. Once the repeat count runs out, the object destroys
 * itself.
 */
using UnityEngine;

public class LevelUpAnimCtrl : MonoBehaviour {

	int Counter;
	bool IsAnimStart;
	int RepeatAnim;
	float StartX;
	float StartY;
	float EndX;
	float EndY;
	int CurrentChipCounter = 1;

	void Start ()
	{
		UpdatePostion();

		if(GameManager.Instance.player.prefrences.soundOn)
		{
			transform.GetComponent<AudioSource>().enabled = true;
		}
		else
		{
			transform.GetComponent<AudioSource>().enabled = false;
		}
	}
	private void OnTrailStarAnimCompleted()
	{

		// Completion is reported to the GameplayManager five parents up, so this object must sit
		// exactly that deep under it.
		transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().LevelupStarAnimCompleted();
	}

	void UpdatePostion(int animateTime=1)
	{
		RepeatAnim = animateTime;

		StartX = 0;
		StartY = 30;
		EndX = -370;
		EndY = 440;

		// The first call runs at once. With the default animateTime of 1, that call takes
		// RepeatAnim to 0 and plays. The call one second later takes it to -1 and destroys the
		// object.
		InvokeRepeating("PlayChipTrailAnimation", 0f, 1f);
		
	}

	void PlayChipTrailAnimation()
	{

		RepeatAnim--;
		
		if( RepeatAnim >= 0 )
		{
			transform.localPosition = new Vector3(StartX, StartY, 0);

			for(int i=1; i<=5; i++)
			{
				transform.FindChild("StarGlow" + i.ToString()).transform.localPosition = new Vector3(0, 0, 0);
				transform.FindChild("StarGlow" + i.ToString()).transform.localScale = new Vector3(41, 39, 1);
				transform.FindChild("StarGlow" + i.ToString()).GetComponent<TweenPosition>().enabled = false;
				// Each tween is disabled and reset before its new endpoints are set, so it only
				// moves once Update enables it again.
				transform.FindChild("StarGlow" + i.ToString()).GetComponent<TweenPosition>().Reset();
				transform.FindChild("StarGlow" + i.ToString()).GetComponent<TweenPosition>().from = new Vector3(0, 0, 0);
				transform.FindChild("StarGlow" + i.ToString()).GetComponent<TweenPosition>().to = new Vector3(EndX, EndY, 0);
			}

			IsAnimStart = true;
			CurrentChipCounter = 1;
			Counter = 0;
		}
		else
		{
			CancelInvoke("PlayChipTrailAnimation");
			Destroy(gameObject);
		}

	}
	void Update ()
	{
		// Stops once StarGlow5 has its tweens enabled.
		if(CurrentChipCounter > 5 || !IsAnimStart)
		{
			return;
		}

		Counter++;

		// Counter was just incremented from 0, so this always holds: one star is launched per
		// frame, and all five take five frames.
		if(Counter >= 1)
		{
			transform.FindChild("StarGlow" + CurrentChipCounter.ToString()).GetComponent<Spin>().enabled = true;
			transform.FindChild("StarGlow" + CurrentChipCounter.ToString()).GetComponent<TweenPosition>().enabled = true;
			transform.FindChild("StarGlow" + CurrentChipCounter.ToString()).GetComponent<TweenScale>().enabled = true;
			Counter = 0;
			CurrentChipCounter++;
		}
	}
}

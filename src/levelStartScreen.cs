/*
 * Shows the opening screen for the current level. Awake reads currentLevel, creating it as 1 if
 * missing, and picks the chapter sprite, description and region background. Start applies the mute
 * settings. Once the 0.25 second delay has passed, a tap on the go button plays audio, shows the
 * activity indicator and loads the levelLoader scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class levelStartScreen : MonoBehaviour //the png/card "splash" screen at the begining of a level
{
    public GameObject startGraphic;
    public GameObject goButton;
	public tk2dSprite chapter;
	public GameObject background;
	
	public AudioSource audioSrc;
	public AudioClip startMissionAudio;
	
	public GameObject[] textDesc;
	
	private int curLvl;
	
	public bool startingLvl;
	
	private bool allowContinue;
	
	public Camera mainCamera;
	
	public virtual void Awake()
	{
		Handheld.StopActivityIndicator();
		
		if(PlayerPrefs.HasKey("currentLevel")){ 
			curLvl = PlayerPrefs.GetInt("currentLevel");
		}else{
			curLvl = 1;
			PlayerPrefs.SetInt("currentLevel", 1);
		}
		
		// Position within a group of three: remainder 1 keeps the default chapter sprite, 2
		// selects chapter2 and 0 selects chapter3, so level 6 shows chapter3.
		var checker = curLvl % 3;
		
		if(checker == 2)
		{
			chapter.SetSprite("chapter2");
		}
		else if(checker == 0)
		{
			chapter.SetSprite("chapter3");
		}
		
		// Descriptions are indexed from zero, so level 1 uses textDesc[0], and textDesc needs an
		// entry for every level number that can be stored.
		textDesc[curLvl-1].SetActive(true);
		
		Sprite s = null;
		
		// Each region covers three levels: level 10 is above 9 but not above 12, so it gets the
		// Rivercrest book.
		if(curLvl > 18)
		{
			s = Resources.Load("src/GUI/adventureBook_Northvale", typeof(Sprite)) as Sprite;
		}
		else if(curLvl > 15)
		{
			s = Resources.Load("src/GUI/adventureBook_BaelTheInsane", typeof(Sprite)) as Sprite;
		}
		else if(curLvl > 12)
		{
			s = Resources.Load("src/GUI/adventureBook_acid", typeof(Sprite)) as Sprite;
		}
		else if(curLvl > 9)
		{
			s = Resources.Load("src/GUI/adventureBook_Rivercrest", typeof(Sprite)) as Sprite;
		}
		else if(curLvl > 6)
		{
			s = Resources.Load("src/GUI/adventureBook_woods", typeof(Sprite)) as Sprite;
		}
		else if(curLvl > 3)
		{
			s = Resources.Load("src/GUI/adventureBook_Monovis", typeof(Sprite)) as Sprite;
		}
		else
		{
			s = Resources.Load("src/GUI/adventureBook_Isle", typeof(Sprite)) as Sprite;
		}
		
		background.GetComponent<SpriteRenderer>().sprite = s;
	}
	
	public virtual void Start()
	{
		if(PlayerPrefs.HasKey("muteMusic"))
		{
			if(PlayerPrefs.GetInt("muteMusic") == 1)
			{
				SoundManager.UnPause();
				SoundManager.Pause();
			}
		}
		if(PlayerPrefs.HasKey("muteFX"))
		{
			if(PlayerPrefs.GetInt("muteFX") == 1)
			{
				AudioListener.volume = 0;
			}
		}
		
		StartCoroutine("doDelay");
	}
	
	public virtual IEnumerator doDelay()
	{
		yield return new WaitForSeconds (0.25f);
		// Taps are ignored until this is set.
		allowContinue = true;
	}
	
	public virtual void OnEnable()
	{
		FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
	}
	
	public virtual void OnDisable()
	{
		FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
	}
	
	public virtual void FingerGestures_OnFingerTap( int fingerIndex, Vector2 fingerPos )
	{
		GameObject	pickedObject	= this.PickObject( fingerPos );
		
		if(allowContinue && pickedObject){
			if(pickedObject == goButton){
				goButton.SetActive(false);
				StartCoroutine("startLevel");
			}
		}
	}
	
	public virtual IEnumerator startLevel()
	{
		// Stops a second start while the waits below run.
		if(!startingLvl)
		{
			startingLvl = true;
			
			if(startMissionAudio) audioSrc.PlayOneShot(startMissionAudio, 1.0f);
			
			yield return new WaitForSeconds(0.75f);
			
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
			Handheld.StartActivityIndicator();
			
			yield return new WaitForSeconds(0.0f);
			
			Application.LoadLevel("levelLoader");
	 	}
	}
	
	public virtual GameObject PickObject( Vector2 screenPos )
	{
		var ray = mainCamera.ScreenPointToRay( screenPos );
		var hit = new RaycastHit();
		
		GameObject returner;
		
		// Tries mainCamera first, then Camera.main; returns null when neither ray hits a collider.
		if( Physics.Raycast( ray, out hit ) )
			returner = hit.collider.gameObject;
		else
		{
			ray		= Camera.main.ScreenPointToRay( screenPos );
			returner = !Physics.Raycast( ray, out hit ) ? null : hit.collider.gameObject;
		}
		
		return returner;
	}
}

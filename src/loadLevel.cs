/*
 * Drives the adventure-book map. reload reads currentLevel, puts the go button in that level's
 * region and, on the first level of a new region, chooses the path to reveal. Start applies the
 * mute settings and places the tomb marker. doDelay then plays the path and location animations
 * and enables taps. A tap on the go button loads BetweenLevelLoading_Loader; a tap on any other
 * collider plays the missed-click sound.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class loadLevel : MonoBehaviour //this is the adventure book map
{
	public GameObject[] pathMask;
	public GameObject[] loc;
	public GameObject[] locDone;
    public GameObject goButton;
	
	public Transform tombLoc;
	public GameObject[] highlight;
	
	/// <summary>
	/// Index of the path to animate and of the last region to mark finished; it stays -1 except at
	/// levels 4, 7, 10, 13, 16 and 19.
	/// </summary>
	private int playAnim = -1;
	
	public AudioSource audioSrc;
	public AudioClip doMissionAudio;
	public AudioClip closeUpAreaAudio;
	public AudioClip missedClickAreaAudio;
	
	private int curLvl;
	
	private bool allowContinue;
	
	public Camera mainCamera;
	
	public virtual void Awake()
	{
		Handheld.StopActivityIndicator();
		reload();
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
		
		int tomb = 0;
		
		// With no key, or a value of -1 or below, tomb stays 0, which places no marker.
		if(PlayerPrefs.HasKey("tombLevel") && PlayerPrefs.GetInt("tombLevel") > -1)
		{
			tomb = PlayerPrefs.GetInt("tombLevel");
		}
		
		// The tomb shows only at or beyond the current level, and its region uses the same
		// three-level steps as the go button.
		if(tomb >= curLvl)
		{
			//place tomb on map
			if(tomb > 18)
			{
				tombLoc.localPosition =  new Vector3(-372f, 612f, 0);
			}
			else if(tomb > 15)
			{
				tombLoc.localPosition =  new Vector3(452f, 644f, 0);
			}
			else if(tomb > 12)
			{
				tombLoc.localPosition =  new Vector3(282f, 295f, 0);
			}
			else if(tomb > 9)
			{
				tombLoc.localPosition =  new Vector3(-377f, -335f, 0);
			}
			else if(tomb > 6)
			{
				tombLoc.localPosition =  new Vector3(252f, -205f, 0);
			}
			else if(tomb > 3)
			{
				tombLoc.localPosition =  new Vector3(450f, -774f, 0);
			}
			else if(tomb > 0)
			{
				tombLoc.localPosition =  new Vector3(-382f, -798f, 0);
			}
				
		}
		
		StartCoroutine("doDelay");
	}
	
	public virtual void reload()
	{
		if(PlayerPrefs.HasKey("currentLevel")){ 
			curLvl = PlayerPrefs.GetInt("currentLevel");
		}else{
			// curLvl keeps its default 0 here, which still falls into the first region below.
			PlayerPrefs.SetInt("currentLevel", 1);
		}
		
		if(curLvl <= 3){			//inner isle
			goButton.transform.localPosition =  new Vector3(-375f, -711f, 0);
		}else if(curLvl <= 6){		//monovis village
			goButton.transform.localPosition =  new Vector3(378f, -711f, 0);
		}else if(curLvl <= 9){		//the wood
			goButton.transform.localPosition =  new Vector3(245f, -81f, 0);
		}else if(curLvl <= 12){		//rivercrest
			goButton.transform.localPosition =  new Vector3(-372f, -251f, 0);
		}else if(curLvl <= 15){		//acid
			goButton.transform.localPosition =  new Vector3(189, 365, 0);
		}else if(curLvl <= 18){		//bael the insane
			goButton.transform.localPosition =  new Vector3(473f, 717f, 0);
		}else{					//northvale
			goButton.transform.localPosition =  new Vector3(-313f, 815f, 0);
		}
		
		// Level 2 only replays the first location's animation; reveals happen at the first level
		// of each new region.
		if(curLvl == 2){
			loc[0].animation.Play();
		}else if(curLvl == 4){
			playAnim=0;
			
			if(closeUpAreaAudio) audioSrc.PlayOneShot(closeUpAreaAudio, 1.0f);
		}else if(curLvl == 7){
			playAnim=1;
			
			if(closeUpAreaAudio) audioSrc.PlayOneShot(closeUpAreaAudio, 1.0f);
		}else if(curLvl == 10){
			playAnim=2;
			
			if(closeUpAreaAudio) audioSrc.PlayOneShot(closeUpAreaAudio, 1.0f);
		}else if(curLvl == 13){
			playAnim=3;
			
			if(closeUpAreaAudio) audioSrc.PlayOneShot(closeUpAreaAudio, 1.0f);
		}else if(curLvl == 16){
			playAnim=4;
			
			if(closeUpAreaAudio) audioSrc.PlayOneShot(closeUpAreaAudio, 1.0f);
		}else if(curLvl == 19){
			playAnim=5;
			
			if(closeUpAreaAudio) audioSrc.PlayOneShot(closeUpAreaAudio, 1.0f);
		}
		
		// Masks over paths already crossed are hidden: at level 8, pathMask 0 and 1 are off and
		// the rest stay on.
		if(curLvl > 4){
			pathMask[0].SetActive(false);
		}
		if(curLvl > 7){
			pathMask[1].SetActive(false);
		}
		if(curLvl > 10){
			pathMask[2].SetActive(false);
		}
		if(curLvl > 13){
			pathMask[3].SetActive(false);
		}
		if(curLvl > 16){
			pathMask[4].SetActive(false);
		}
		if(curLvl > 19){
			pathMask[5].SetActive(false);
		}
		
		if(playAnim > -1)
		{
			// Every region up to the one just left switches to its finished version: at level 10,
			// playAnim is 2, so loc 0 to 2 are swapped for locDone.
			for(int i=0; i<(playAnim+1); i++)
			{
				loc[i].SetActive(false);
				locDone[i].SetActive(true);
			}
		}
	}
	
	public virtual IEnumerator doDelay()
	{
		// In the first region no path is revealed, so the first location animates and is
		// highlighted at once.
		if(curLvl < 4)
		{
			loc[0].animation.Play();
			highlight[0].SetActive(true);
		}
		
		yield return new WaitForSeconds (1f);
		
		// The newly opened path animates first; two seconds later the new location at playAnim+1
		// animates and is highlighted.
		if(playAnim > -1) {
			pathMask[playAnim].animation.Play();
		}
		
		allowContinue = true;	
		
		yield return new WaitForSeconds (2f);	
		
		if(playAnim > -1) 
		{
			loc[playAnim+1].animation.Play();
			highlight[playAnim+1].SetActive(true);
		}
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
			}else{
				if(missedClickAreaAudio) audioSrc.PlayOneShot(missedClickAreaAudio, 1.0f);
			}
		}
	}
	
	public virtual IEnumerator startLevel()
	{
		// Cleared first so that further taps cannot start another load during the waits.
		allowContinue = false;
		
		if(doMissionAudio) audioSrc.PlayOneShot(doMissionAudio, 1.0f);
		
		yield return new WaitForSeconds(1.3f);
		
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		
		yield return new WaitForSeconds(0.0f);
			
		Application.LoadLevel("BetweenLevelLoading_Loader");
	}
	
	public virtual GameObject PickObject( Vector2 screenPos )
	{
		Ray					ray				= mainCamera.ScreenPointToRay( screenPos );
		RaycastHit			hit;
		
		GameObject returner;
		
		// Tries mainCamera first, then Camera.main; returns null when neither ray hits.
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

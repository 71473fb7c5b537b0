/*
 * Runs the start screen: taps become raycast picks that are routed by object name or tag to menu
 * actions. Drags move trait cards into slots, either to pick one positive and one negative trait
 * or to spend a gem unlocking a locked slot, and the results are written to PlayerPrefs before a
 * scene is loaded. FingerGestures handlers start iTween moves whose oncomplete callbacks
 * (onAnimComplete, onTraitMenuAnim, onFinalTraitAnim, zoomBackAnimComplete, waitForTraitMenu,
 * resetTraitComplete) advance the flow. Handlers and callbacks share disableFingerTap, dragObject
 * and three step flags, which a drag end sets and onAnimComplete consumes. The trait flow runs
 * newGame, then a positive card, then a negative card, then NewCharGoBtn, and Btn_Back returns to
 * the main menu through resetTraits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class startMenu : MonoBehaviour
{
	/// <summary>
	/// Gates two things: a tap that hits nothing calls testThisLevel, and startNewGame uses toLvl
	/// as the starting level.
	/// </summary>
	public bool isDebug; //Debug only
	public Camera UICamera;

	//Objects in Start
	public Transform twitterBtn;
	public Transform leftBottomAnchor;
	/// <summary>
	/// The four card arrays are parallel by slot: positiveTraits[i] and positiveTraits_empty[i] are
	/// the filled and locked cards of one slot, and i is the suffix of the PlayerPrefs key
	/// "posTrait" + i. The negative arrays pair the same way with "negTrait" + i.
	/// </summary>
	public GameObject[] positiveTraits;
	public GameObject[] positiveTraits_empty;
	public GameObject[] negativeTraits;
	public GameObject[] negativeTraits_empty;
	/// <summary>
	/// Only whether this object is active matters here: while it is active, a released card is
	/// accepted into a slot, and each accepted drop deactivates it again. While it is inactive,
	/// every drop is sent back to where it started.
	/// </summary>
	public GameObject traitCardCorrect;
	public GameObject traitCardIncorrect;
	public GameObject posCardPlace;
	public GameObject negCardPlace;
	public GameObject gemUnlockPlace;
	public GameObject gemLockPlace;
	public GameObject newPosTrait;
	public GameObject newNegTrait;
	
	/// <summary>
	/// Local start positions of the cards placed in the positive, negative and unlock slots.
	/// resetTraitComplete and the unlock branch of onAnimComplete use them to put cards back.
	/// </summary>
	Vector3 positiveTraitLoc;
	Vector3 negativeTraitLoc;
	Vector3 lockedTraitLoc;
	
	public GameObject posTraitCardsParent;
	public GameObject negTraitCardsParent;
	public GameObject traitCardsParent;
	public Transform posTraitPos;
	public Transform negTraitPos;
	public Transform lockedTraitPos;
	public GameObject posTraitHide;
	public GameObject negTraitHide;
	public GameObject lockedTraitHide;
	public TextMesh gemCountTxt;
	
	public GameObject mainMenu;
	public GameObject traitMenu;
	public GameObject menuParent;
	public tk2dSprite btnContinue;

	/// <summary>
	/// True while a menu slide or a card zoom is running. Taps are then ignored, except the
	/// zoom-back branch, and a drag begin is forwarded to the tap handler instead of starting a
	/// drag.
	/// </summary>
	bool disableFingerTap;

	public GameObject traitBanner1;
	public GameObject traitBanner2;
	public GameObject traitBannerShieldObj;
	public GameObject cardHolders;
	public GameObject traitAcceptSection;
	public GameObject traitUnlockFX;

	public AudioSource audioSrc;

	//Audio
	public AudioClip menuSelectionAudio;
	public AudioClip cardDragAudio;
	public AudioClip cardRejectionAudio;
	public AudioClip cardLocked1Audio;
	public AudioClip cardLocked2Audio;
	public AudioClip startNewGameBtnAudio;
	public AudioClip unlockTraitAudio;
	public AudioClip cardSelectedZoomAudio;

    /// <summary>
    /// Set in Awake; it selects the narrower ±150 card-place offsets instead of ±180 in the final
    /// trait animation.
    /// </summary>
    bool isThinnerDisplay;
    /// <summary>
    /// Zoom state: the card enlarged by a tap and the world position it returns to when the next
    /// tap shrinks it back.
    /// </summary>
    bool isScaledUp;
    GameObject scaledObj;
    Vector3 scaledObjStartPos;
    
    /// <summary>
    /// Drag state. A dragFingerIndex of -1 means no drag is active. The offset keeps the grab point
    /// under the finger, and the start position is local, so the rejection move uses islocal.
    /// </summary>
    int dragFingerIndex = -1;
    GameObject dragObject = null;
    Vector3 dragObjOffset;
    Vector3 dragObjStartPos;

    /// <summary>
    /// Each of these is -1 until a card of that kind is accepted; resetTraitComplete and the end of
    /// the unlock branch set them back to -1.
    /// </summary>
    int positiveSelectionIndex = -1;
    int negativeSelectionIndex = -1;
    int lockedSelectionIndex = -1;
    /// <summary>
    /// Debug level counter that testThisLevel cycles through 1 to 22. Any value above 0 also keeps
    /// the unlock slot shown in updateUnlockTraitSlot.
    /// </summary>
    int toLvl;

    /// <summary>
    /// Tells onAnimComplete which pair of arrays lockedSelectionIndex refers to.
    /// </summary>
    bool isPositiveUnlockedCard;

	/// <summary>
	/// Set by a drag end and read by onAnimComplete in this order of priority: negative page,
	/// finish, unlock. Each branch clears its own flag.
	/// </summary>
	bool gotoNegativeTraits;
	bool finishTraits;
	bool gotoUnlockTrait;

    // Initialize the application
    public void Awake()
    {
        // Stops the loading indicator that continueGame, startNewGame and credits start before
        // they change scene.
        Handheld.StopActivityIndicator();

        // Compares height/2048 with width/1536. For example, 1136x640 gives 0.555 against 0.417, a
        // gap of 0.138, so the Twitter button moves to x 92 and the thinner flag is set. 1024x768
        // gives 0.5 against 0.5, so nothing changes.
        if (Mathf.Abs(((float)Screen.height/2048) - ((float)Screen.width/1536)) > .05f) //if on 4:3 aspect or greater (such as iPad 3,4 1280 x 960, or 5:4) 
        {
            Vector3 temp = twitterBtn.localPosition;
            temp.x = 92;
            twitterBtn.localPosition = temp;
            isThinnerDisplay = true;
        }
    }

    public void Start()
    {
        // Any Everyplay recording or face-cam session left running from gameplay is ended on this
        // screen.
        if (Everyplay.IsSupported())
        {
            Everyplay.StopRecording();
            Everyplay.FaceCamStopSession();
        }

		// Leftover credits marker is removed on return from the credits scene.
		if (PlayerPrefs.HasKey ("isCredits"))
			PlayerPrefs.DeleteKey ("isCredits");

        // The tablet check runs only once per install, because the result is stored. For example,
        // 1536x2048 at 264 dpi gives 5.82 by 7.76 inches, a 9.7-inch diagonal, so the value is 1.
        // 640x1136 at 326 dpi gives about 4.0 inches, so the value is 0. If Screen.dpi is 0 the
        // division gives infinity and the value is 1.
        if (!PlayerPrefs.HasKey("isTablet"))
        {
            float widthInInches = Screen.width / Screen.dpi;
            float heightInInches = Screen.height / Screen.dpi;
            double screenDiagInInches = Mathf.Sqrt(Mathf.Pow(widthInInches, 2) + Mathf.Pow(heightInInches, 2));
            if (screenDiagInInches < 6) //iPad = 9.7
            {
                PlayerPrefs.SetInt("isTablet", 0);
            }
            else
            {
                PlayerPrefs.SetInt("isTablet", 1);
            }
        }

        // Screens taller than 1024 pixels keep their current quality level.
        if (Screen.height <= 512)
        {
            QualitySettings.SetQualityLevel(3, true);
        }
        else if (Screen.height <= 1024)
        {
            QualitySettings.SetQualityLevel(4, true);
        }
        
        // Music stays paused when the saved mute flag is 1; the pause is preceded by an UnPause
        // call.
        if (PlayerPrefs.HasKey("muteMusic") && PlayerPrefs.GetInt("muteMusic") == 1)
        {
            SoundManager.UnPause();
            SoundManager.Pause();
        }
        
        // Setting AudioListener.volume to 0 silences every sound, including the audioSrc one-shots
        // used below.
        if (PlayerPrefs.HasKey("muteFX") && PlayerPrefs.GetInt("muteFX") == 1)
            AudioListener.volume = 0;
        
        // && binds tighter than ||, so Continue is disabled if there is no saved level at all, if
        // there is no holder and currentLevel is over 21, or if the holder is over 21. For
        // example, currentLevel 22 with holder 7 stays enabled, and continueGame then restores
        // level 7.
        if (!PlayerPrefs.HasKey("currentLevelHolder") && !PlayerPrefs.HasKey("currentLevel") || !PlayerPrefs.HasKey("currentLevelHolder") && PlayerPrefs.HasKey("currentLevel") && PlayerPrefs.GetInt("currentLevel") > 21 || PlayerPrefs.HasKey("currentLevelHolder") && PlayerPrefs.GetInt("currentLevelHolder") > 21)
        {
            // Turning off the collider stops PickObject from ever returning this button.
            btnContinue.spriteId = btnContinue.GetSpriteIdByName("Logo_Continue_disabled");
            btnContinue.collider.enabled = false;
        }

        // Starts at index 1, so Start never toggles the slot-0 cards. A slot without its saved key
        // shows its locked (empty) card.
        for (int i = 1; i < positiveTraits.Length; i++)
        {
            if (!PlayerPrefs.HasKey("posTrait" + i))
            {
                positiveTraits[i].SetActive(false);
                positiveTraits_empty[i].SetActive(true);
            }
            else
            {
                positiveTraits[i].SetActive(true);
            }
        }

        for (int i = 1; i < negativeTraits.Length; i++)
        {
            if (!PlayerPrefs.HasKey("negTrait" + i))
            {
                negativeTraits[i].SetActive(false);
                negativeTraits_empty[i].SetActive(true);
            }
            else
            {
                negativeTraits[i].SetActive(true);
            }
        }

        if (PlayerPrefs.HasKey("newPosTrait"))
            newPosTrait.SetActive(true);

        if (PlayerPrefs.HasKey("newNegTrait"))
            newNegTrait.SetActive(true);

        // Runs last, so the gem slot overrides the newPosTrait state set just above.
        updateUnlockTraitSlot();

    }

    /// <summary>
    /// Shows the gem unlock slot when the saved traitGem count is above 0 or a debug level is set;
    /// otherwise it shows the locked placeholder. The label shows the gem count, and GetInt returns
    /// 0 when the key is missing.
    /// </summary>
    public virtual void updateUnlockTraitSlot()
    {
        if (PlayerPrefs.HasKey("traitGem") && PlayerPrefs.GetInt("traitGem") > 0 || toLvl > 0)
        {
            newPosTrait.SetActive(true);
            gemUnlockPlace.SetActive(true);
            gemLockPlace.SetActive(false);
            gemCountTxt.text = PlayerPrefs.GetInt("traitGem").ToString();
        }
        else
        {
            newPosTrait.SetActive(false);
            gemUnlockPlace.SetActive(false);
            gemLockPlace.SetActive(true);
        }
    }

    // Register FingerGestures events
    public virtual void OnEnable()
    {
        // The events are accessed on the FingerGestures type, so each subscription lasts until
        // OnDisable removes it.
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    // Unregister FingerGestures events
    public virtual void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

    #region iTween Callback

	/// <summary>
	/// iTween oncomplete target of the zoom-back move: the card can be hit again, and taps and
	/// drags work again.
	/// </summary>
	public virtual
    void zoomBackAnimComplete()
    {
        scaledObj.collider.enabled = true;
        disableFingerTap = false;
        dragObject = null;
    }

    #endregion

    #region Finger Event Handlers

	/// <summary>
	/// Only finger 0 counts. While a card is zoomed, any tap shrinks it back. Otherwise the picked
	/// collider is matched first by object name, then by tag, so scene object names must match
	/// these strings exactly.
	/// </summary>
	public virtual
    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        // only deal with the first finger tap
        if (fingerIndex != 0)
            return;

        if (isScaledUp)
        {
            // 0.25 is the resting card scale; drags enlarge cards to 0.3, and a tap zoom enlarges
            // them to 1.
            iTween.ScaleTo(scaledObj, new Vector3(.25f, .25f, .25f), .5f);
            iTween.MoveTo(scaledObj, new Hash { { "time", .5f }, { "position", scaledObjStartPos }, { "oncomplete", "zoomBackAnimComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
            isScaledUp = false;
            
        }
        else if(!disableFingerTap)
        {
            GameObject pickedObject = PickObject(fingerPos);

            if (pickedObject)
            {
                if (pickedObject.transform.name == "btn_NewGame")
                {
                    newGame();
                    if (menuSelectionAudio)
                        audioSrc.PlayOneShot(menuSelectionAudio, 1);
                }
                else if (pickedObject.transform.name == "btn_Continue")
                {
                    // The button sound for Continue is played inside continueGame, not here.
                    StartCoroutine(continueGame());
                }
                else if (pickedObject.transform.name == "btn_Tutorial")
                {
                    if (menuSelectionAudio)
                        audioSrc.PlayOneShot(menuSelectionAudio, 1);
                    tutorial();
                }
                else if (pickedObject.transform.name == "btn_Settings")
                {
                    if (menuSelectionAudio)
                        audioSrc.PlayOneShot(menuSelectionAudio, 1);
                    settings();
                }
                else if (pickedObject.transform.name == "btn_GameCenter")
                {
                    if (menuSelectionAudio)
                        audioSrc.PlayOneShot(menuSelectionAudio, 1);
                    gameCenter();
                }
                else if (pickedObject.transform.name == "btn_Credits")
                {
                    if (menuSelectionAudio)
                        audioSrc.PlayOneShot(menuSelectionAudio, 1);
                    StartCoroutine(credits());
                }
                else if (pickedObject.transform.name == "btn_Twitter")
                {
                    twitterPressed();
                }
                else if (pickedObject.transform.name == "btn_TwitterFred")
                {
                    twitterFredPressed();
                }
                else if (pickedObject.transform.name == "btn_TwitterIan")
                {
                    twitterIanPressed();
                }
                else if (pickedObject.tag == "posTraitCard")
                {
                    // Zoom setup: the collider is turned off and taps are blocked until
                    // zoomBackAnimComplete. The card moves to its grandparent's position, 5 units
                    // nearer the camera on z.
                    disableFingerTap = true;
                    isScaledUp = true;
                    scaledObj = pickedObject;
                    scaledObjStartPos = pickedObject.transform.position;
                    pickedObject.collider.enabled = false;
                    iTween.ScaleTo(pickedObject, new Vector3(1, 1, 1), .5f);
                    iTween.MoveTo(scaledObj, pickedObject.transform.parent.parent.position + new Vector3(0f, 0f, -5f), .5f);
                }
                else if (pickedObject.tag == "negTraitCard")
                {
                    disableFingerTap = true;
                    isScaledUp = true;
                    scaledObj = pickedObject;
                    scaledObjStartPos = pickedObject.transform.position;
                    pickedObject.collider.enabled = false;
                    iTween.ScaleTo(pickedObject, new Vector3(1, 1, 1), .5f);
                    // Same as the positive zoom, but with x shifted by 1536, the distance
                    // traitCardsParent is slid left when the negative page is shown.
                    iTween.MoveTo(scaledObj, pickedObject.transform.parent.parent.position + new Vector3(1536, 0f, -5f), .5f);
                }
                else if (pickedObject.tag == "lockedTraitCard")
                {
                    disableFingerTap = true;
                    isScaledUp = true;
                    scaledObj = pickedObject;
                    scaledObjStartPos = pickedObject.transform.position;
                    pickedObject.collider.enabled = false;
                    iTween.ScaleTo(pickedObject, new Vector3(1, 1, 1), .5f);
                    // Locked cards sit one level deeper in the hierarchy. Only a parent named
                    // posLockedTraitCards gets the unshifted x; any other parent gets the +1536
                    // shift.
                    if (pickedObject.transform.parent.name == "posLockedTraitCards")
                        iTween.MoveTo(scaledObj, pickedObject.transform.parent.parent.parent.position + new Vector3(0f, 0f, -5f), .5f);
                    else
                        iTween.MoveTo(scaledObj, pickedObject.transform.parent.parent.parent.position + new Vector3(1536, 0f, -5f), .5f);
                }
                else if (pickedObject.transform.name == "Btn_Back")
                {
                    if (menuSelectionAudio)
                        audioSrc.PlayOneShot(menuSelectionAudio, 1);
                    resetTraits();
                }
                else if (pickedObject.transform.name == "NewCharGoBtn")
                {
                    if (startNewGameBtnAudio)
                        audioSrc.PlayOneShot(startNewGameBtnAudio, 1);
                    StartCoroutine(startNewGame());
                }
            }
            else if (isDebug)
            {
                    testThisLevel();
            }
        }
    }

	/// <summary>
	/// A drag while taps are blocked is forwarded as a tap, so dragging a zoomed card zooms it
	/// back. Only card tags can be dragged, and only one at a time: dragObject must be null and no
	/// finger may own a drag.
	/// </summary>
	public virtual
    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (disableFingerTap)
            FingerGestures_OnFingerTap(fingerIndex, fingerPos);
        else
        {
            GameObject pickedObject = PickObject(startPos);

            if (pickedObject)
            {

                if (dragObject == null && (pickedObject.tag == "posTraitCard" || pickedObject.tag == "negTraitCard" || pickedObject.tag == "lockedTraitCard"))
                {
                    if (dragFingerIndex < 0)
                    {
                        if (cardDragAudio)
                            audioSrc.PlayOneShot(cardDragAudio, 1);
                        dragFingerIndex = fingerIndex;
                        dragObject = pickedObject;
                        // Only x and y of the offset are set, so z stays 0 and a dragged card
                        // takes the z that GetWorldPos returns.
                        dragObjOffset.x = pickedObject.transform.position.x - GetWorldPos(fingerPos).x;
                        dragObjOffset.y = pickedObject.transform.position.y - GetWorldPos(fingerPos).y;
                        dragObjStartPos = pickedObject.transform.localPosition;

                        iTween.ScaleTo(pickedObject, new Vector3(.3f, .3f, .3f), .25f);
                    }
                }
            }
        }
    }

	public virtual
    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
		// Ignores other fingers; the Unity bool test also skips a destroyed dragObject.
		if (fingerIndex == dragFingerIndex && dragObject)
            dragObject.transform.position = dragObjOffset + GetWorldPos(fingerPos);
    }

	/// <summary>
	/// Each call refreshes the slot, then adds 1 and wraps 23 back to 1, so the values run 1, 2 …
	/// 22, 1. The gem label then shows the level instead of the gem count.
	/// </summary>
	public virtual
    void testThisLevel()
    {
        if (isDebug)
        {
            updateUnlockTraitSlot();
            
            toLvl += 1;
            if (toLvl > 22)
                toLvl = 1;

            gemCountTxt.text = toLvl.ToString();
        }
    }

	/// <summary>
	/// The drop spot is never tested: acceptance depends only on traitCardCorrect being active. The
	/// four loops find which array holds the card, and a match records its index and start
	/// position, disables its collider, reparents it to the slot, tweens it there and sets the step
	/// flag for onAnimComplete.
	/// </summary>
	public virtual
    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (fingerIndex == dragFingerIndex)
        {
            dragFingerIndex = -1;
            iTween.ScaleTo(dragObject, new Vector3(.25f, .25f, .25f), .25f);

            if (traitCardCorrect.activeSelf)
            {
                for (int i = 0; i < positiveTraits.Length; i++)
                {
                    if (dragObject == positiveTraits[i])
                    {
                        positiveSelectionIndex = i;
                        positiveTraitLoc = dragObjStartPos;
                        positiveTraits[i].collider.enabled = false;
                        // Reparenting makes the card follow posTraitPos instead of its panel;
                        // resetTraitComplete puts it back under posTraitCardsParent.
                        positiveTraits[i].transform.parent = posTraitPos;
                        iTween.MoveTo(dragObject, new Hash { { "time", .25f }, { "position", posTraitPos.position }, { "oncomplete", "onAnimComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
                        traitCardCorrect.SetActive(false);
                        gotoNegativeTraits = true;
                        if (cardLocked1Audio)
                            audioSrc.PlayOneShot(cardLocked1Audio, 1);
                    }
                }
                for (int i = 0; i < negativeTraits.Length; i++)
                {
                    if (dragObject == negativeTraits[i])
                    {
                        negativeSelectionIndex = i;
                        negativeTraitLoc = dragObjStartPos;
                        negativeTraits[i].collider.enabled = false;
                        negativeTraits[i].transform.parent = negTraitPos;
                        iTween.MoveTo(dragObject, new Hash { { "time", .25f }, { "position", negTraitPos.position }, { "oncomplete", "onAnimComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
                        traitCardCorrect.SetActive(false);
                        finishTraits = true;
                        if (cardLocked2Audio)
                            audioSrc.PlayOneShot(cardLocked2Audio, 1);
                    }
                }
                // A locked card uses the same index as its filled counterpart, which is what
                // onAnimComplete relies on when swapping them.
                for (int i = 0; i < positiveTraits_empty.Length; i++)
                {
                    if (dragObject == positiveTraits_empty[i])
                    {
                        lockedSelectionIndex = i;
                        isPositiveUnlockedCard = true;
                        lockedTraitLoc = dragObjStartPos;
                        positiveTraits_empty[i].collider.enabled = false;
                        positiveTraits_empty[i].transform.parent = lockedTraitPos;
                        gotoUnlockTrait = true;
                        iTween.MoveTo(dragObject, new Hash { { "time", .25f }, { "position", lockedTraitPos.position }, { "oncomplete", "onAnimComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
                        traitCardCorrect.SetActive(false);
                        if (cardLocked1Audio)
                            audioSrc.PlayOneShot(cardLocked1Audio, 1);
                    }
                }
                for (int i = 0; i < negativeTraits_empty.Length; i++)
                {
                    if (dragObject == negativeTraits_empty[i])
                    {
                        lockedSelectionIndex = i;
                        isPositiveUnlockedCard = false;
                        lockedTraitLoc = dragObjStartPos;
                        negativeTraits_empty[i].collider.enabled = false;
                        negativeTraits_empty[i].transform.parent = lockedTraitPos;
                        gotoUnlockTrait = true;
                        iTween.MoveTo(dragObject, new Hash { { "time", .25f }, { "position", lockedTraitPos.position }, { "oncomplete", "onAnimComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
                        traitCardCorrect.SetActive(false);
                        if (cardLocked1Audio)
                            audioSrc.PlayOneShot(cardLocked1Audio, 1);
                    }
                }
            }
            else
            {
                // Rejected drop: the card moves back to its saved local position, and
                // onAnimComplete reaches its final else branch because no step flag was set.
                if (cardRejectionAudio)
                    audioSrc.PlayOneShot(cardRejectionAudio, 1);
                iTween.MoveTo(dragObject, new Hash { { "time", .25f }, { "position", dragObjStartPos }, { "islocal", true }, { "oncomplete", "onAnimComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
            }
            
        }
    }

    #endregion
	
	/// <summary>
	/// iTween callback after a card reaches a slot or returns home; the step flags choose the
	/// branch. dragObject is cleared on every path; the finish and unlock branches clear it only
	/// after their waits.
	/// </summary>
	public virtual
    IEnumerator onAnimComplete()
    {
        if (gotoNegativeTraits)
        {
            // Negative page: taps stay blocked until onTraitMenuAnim. The card strip slides one
            // 1536-unit step left, which brings the negative cards into view.
            disableFingerTap = true;
            posTraitHide.SetActive(true);
            negTraitHide.SetActive(false);
            
            iTween.MoveTo(traitCardsParent, new Hash { { "time", 1f }, { "islocal", true }, { "x", -1536 }, { "oncomplete", "onTraitMenuAnim" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });

            gotoNegativeTraits = false;
            dragObject = null;
        }
        else if (finishTraits)
        {
            // Final step: the accept section slides in to x 0, and the banner and shield slide
            // out. The cards panel and gem places move a second step to -3072. The two chosen-card
            // places close in from ±360 to ±180 (±150 on thinner displays), and their holder rises
            // to y 150 at double scale.
            finishTraits = false;
            
            posTraitHide.SetActive(false);

            iTween.MoveTo(traitAcceptSection, new Hash { { "time", 1f }, { "islocal", true }, { "x", 0 }, { "transition", "easeInOutSine" } });
            iTween.MoveTo(traitBannerShieldObj, new Hash { { "time", 1f }, { "islocal", true }, { "x", -1536 }, { "transition", "easeInOutSine" } });
            iTween.MoveTo(traitBanner2, new Hash { { "time", 1f }, { "islocal", true }, { "x", -1536 }, { "oncomplete", "onFinalTraitAnim" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
            iTween.MoveTo(traitCardsParent, new Hash { { "time", 1f }, { "islocal", true }, { "x", -3072 }, { "transition", "easeInOutSine" } });
            iTween.MoveTo(gemUnlockPlace, new Hash { { "time", 1f }, { "islocal", true }, { "x", -3072 }, { "transition", "easeInOutSine" } });
            iTween.MoveTo(gemLockPlace, new Hash { { "time", 1f }, { "islocal", true }, { "x", -3072 }, { "transition", "easeInOutSine" } });
            
            if (!isThinnerDisplay)
            {
                iTween.MoveTo(posCardPlace, new Hash { { "time", .5f }, { "islocal", true }, { "x", -180 }, { "transition", "easeInOutSine" } });
                iTween.MoveTo(negCardPlace, new Hash { { "time", .5f }, { "islocal", true }, { "x", 180 }, { "transition", "easeInOutSine" } });
            }
            else
            {
                iTween.MoveTo(posCardPlace, new Hash { { "time", .5f }, { "islocal", true }, { "x", -150 }, { "transition", "easeInOutSine" } });
                iTween.MoveTo(negCardPlace, new Hash { { "time", .5f }, { "islocal", true }, { "x", 150 }, { "transition", "easeInOutSine" } });
            }

            iTween.MoveTo(cardHolders, new Hash { { "time", .5f }, { "islocal", true }, { "y", 150 }, { "transition", "easeInOutSine" } });

            iTween.ScaleTo(cardHolders, new Hash { { "time", .5f }, { "islocal", true }, { "scale", new Vector3(2, 2, 2) }, { "easetype", "easeInOutSine" } });

            // The zoom sound plays 0.1 s after these tweens start.
            yield return new WaitForSeconds(.1f);

            if (cardSelectedZoomAudio)
                audioSrc.PlayOneShot(cardSelectedZoomAudio, 1);

        }
        else if (gotoUnlockTrait)
        {
            // Unlock: the slot's key is saved as 1 so Start shows the filled card from then on,
            // and one gem is spent; for example, traitGem 2 becomes 1.
            gotoUnlockTrait = false;

            if (unlockTraitAudio)
                audioSrc.PlayOneShot(unlockTraitAudio, 1);

            if (isPositiveUnlockedCard)
            {
                PlayerPrefs.SetInt("posTrait" + lockedSelectionIndex, 1);
                PlayerPrefs.SetInt("traitGem", PlayerPrefs.GetInt("traitGem") - 1);

                if (traitUnlockFX)
                {
                    // The effect spawns at the unlock slot and is destroyed after 6 seconds.
                    GameObject tmp = Instantiate(traitUnlockFX, lockedTraitPos.position, traitUnlockFX.transform.rotation) as GameObject;
                    Destroy(tmp, 6f);
                }

                // The filled card takes the locked card's place in the slot, replaces it, and
                // grows from 0.3 back to its own scale.
                positiveTraits[lockedSelectionIndex].transform.position = positiveTraits_empty[lockedSelectionIndex].transform.position;
                positiveTraits_empty[lockedSelectionIndex].SetActive(false);
                positiveTraits[lockedSelectionIndex].SetActive(true);
                iTween.ScaleFrom(positiveTraits[lockedSelectionIndex], new Vector3(.3f, .3f, .3f), .5f);

                // After 2 seconds the slot is refreshed with the lowered gem count, and the new
                // card slides back to the local x and y saved from the locked card.
                yield return new WaitForSeconds(2f);

                updateUnlockTraitSlot();

                iTween.MoveTo(positiveTraits[lockedSelectionIndex], new Hash { { "time", .5f }, { "islocal", true }, { "x", lockedTraitLoc.x }, { "y", lockedTraitLoc.y }, { "transition", "easeInOutSine" } });
            }
            else
            {
                PlayerPrefs.SetInt("negTrait" + lockedSelectionIndex, 1);
                PlayerPrefs.SetInt("traitGem", PlayerPrefs.GetInt("traitGem") - 1);

                if (traitUnlockFX)
                {
                    GameObject tmp = Instantiate(traitUnlockFX, lockedTraitPos.position, traitUnlockFX.transform.rotation) as GameObject;
                    Destroy(tmp, 6f);
                }

                negativeTraits[lockedSelectionIndex].transform.position = negativeTraits_empty[lockedSelectionIndex].transform.position;
                negativeTraits_empty[lockedSelectionIndex].SetActive(false);
                negativeTraits[lockedSelectionIndex].SetActive(true);
                iTween.ScaleFrom(negativeTraits[lockedSelectionIndex], new Vector3(.3f, .3f, .3f), .5f);

                yield return new WaitForSeconds(2f);

                updateUnlockTraitSlot();

                iTween.MoveTo(negativeTraits[lockedSelectionIndex], new Hash { { "time", .5f }, { "islocal", true }, { "x", lockedTraitLoc.x }, { "y", lockedTraitLoc.y }, { "transition", "easeInOutSine" } });
            }
            
            // Taps were never blocked for the unlock drag; this leaves them enabled and clears the
            // slot index.
            lockedSelectionIndex = -1;
            disableFingerTap = false;
            dragObject = null;
        }
        else
        {
            // Cards are expected to carry a SpriteRenderer; its sorting order is reset to 0.
            if (dragObject)
                dragObject.GetComponent<SpriteRenderer>().sortingOrder = 0;

            dragObject = null;
        }
        dragObject = null;
    }

	/// <summary>
	/// Runs when traitBanner2 finishes sliding out in the final step, hiding the parts that are now
	/// off screen.
	/// </summary>
	public virtual
	void onFinalTraitAnim()
    {
        traitBanner2.SetActive(false);
        traitBannerShieldObj.SetActive(false);
        negTraitCardsParent.SetActive(false);
    }

	/// <summary>
	/// Runs after the strip reaches the negative page: it hides the positive cards, swaps banners,
	/// pulses the new banner to 1.4 and back to 1.2 over 0.15 s each, then allows taps again.
	/// </summary>
	public virtual
    IEnumerator onTraitMenuAnim()
    {
        posTraitCardsParent.SetActive(false);
        traitBanner1.SetActive(false);
        traitBanner2.SetActive(true);
        iTween.ScaleTo(traitBanner2, new Hash { { "time", .15f }, { "scale", new Vector3(1.4f, 1.4f, 1.4f) }, { "easetype", "easeInOutCubic" } });
        yield return new WaitForSeconds(.15f);
        iTween.ScaleTo(traitBanner2, new Hash { { "time", .15f }, { "scale", new Vector3(1.2f, 1.2f, 1.2f) }, { "easetype", "easeInOutCubic" } });
        disableFingerTap = false;

    }

	/// <summary>
	/// Slides the whole menu back to x 0 and blocks taps until resetTraitComplete restores the
	/// trait page.
	/// </summary>
	public virtual
    void resetTraits()
    {
        disableFingerTap = true;
        iTween.MoveTo(menuParent, new Hash { { "time", 1f }, { "islocal", true }, { "x", 0 }, { "oncomplete", "resetTraitComplete" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });
    }

	/// <summary>
	/// Puts the trait page back in its starting layout so a later newGame begins clean. Chosen
	/// cards return to their panels at their saved local positions. Every x, y and scale written
	/// here (0, ±360, 1536, 434.04, scale 1) undoes a move made by onAnimComplete or
	/// onTraitMenuAnim, so these values must track those tweens.
	/// </summary>
	public virtual
	void resetTraitComplete()
    {
        cardHolders.transform.localScale = new Vector3(1,1,1);

        if (positiveSelectionIndex > -1)
        {
            positiveTraits[positiveSelectionIndex].collider.enabled = true;
            positiveTraits[positiveSelectionIndex].transform.parent = posTraitCardsParent.transform;
            positiveTraits[positiveSelectionIndex].transform.localPosition = positiveTraitLoc;
            positiveTraits[positiveSelectionIndex].GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        if (negativeSelectionIndex > -1)
        {
            negativeTraits[negativeSelectionIndex].collider.enabled = true;
            negativeTraits[negativeSelectionIndex].transform.parent = negTraitCardsParent.transform;
            negativeTraits[negativeSelectionIndex].transform.localPosition = negativeTraitLoc;
            negativeTraits[negativeSelectionIndex].GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        positiveSelectionIndex = -1;
        negativeSelectionIndex = -1;
        Vector3 localPos = traitBanner2.transform.localPosition;
        localPos.x = 0;
        traitBanner2.transform.localPosition = localPos;
        localPos = traitBannerShieldObj.transform.localPosition;
        localPos.x = 0;
        traitBannerShieldObj.transform.localPosition = localPos;
        localPos = traitCardsParent.transform.localPosition;
        localPos.x = 0;
        traitCardsParent.transform.localPosition = localPos;
        localPos = gemUnlockPlace.transform.localPosition;
        localPos.x = 0;
        gemUnlockPlace.transform.localPosition = localPos;
        localPos = gemLockPlace.transform.localPosition;
        localPos.x = 0;
        gemLockPlace.transform.localPosition = localPos;
        localPos = posCardPlace.transform.localPosition;
        localPos.x = -360;
        posCardPlace.transform.localPosition = localPos;
        localPos = negCardPlace.transform.localPosition;
        localPos.x = 360;
        negCardPlace.transform.localPosition = localPos;
        localPos = traitAcceptSection.transform.localPosition;
        localPos.x = 1536;
        traitAcceptSection.transform.localPosition = localPos;
        posTraitHide.SetActive(false);
        negTraitHide.SetActive(true);
        posTraitCardsParent.SetActive(true);
        negTraitCardsParent.SetActive(true);
        traitBanner1.SetActive(true);
        traitBanner2.SetActive(false);
        traitBannerShieldObj.SetActive(true);
        localPos = cardHolders.transform.localPosition;
        localPos.y = 434.04f;
        cardHolders.transform.localPosition = localPos;
        dragObject = null;
        disableFingerTap = false;
    }

	/// <summary>
	/// Slides the menu one 1536-unit step left to the trait page; taps stay blocked until
	/// waitForTraitMenu.
	/// </summary>
	public virtual
	void newGame()
    {
        disableFingerTap = true;
        posTraitHide.SetActive(false);
        
        iTween.MoveTo(menuParent, new Hash { { "time", 1f }, { "islocal", true }, { "x",  -1536}, { "oncomplete", "waitForTraitMenu" }, { "oncompletetarget", gameObject }, { "transition", "easeInOutSine" } });

    }

	/// <summary>
	/// iTween callback after the slide: it re-enables taps and pulses the first banner 1.4 then
	/// 1.2.
	/// </summary>
	public virtual
    IEnumerator waitForTraitMenu()
    {
        disableFingerTap = false;
        iTween.ScaleTo(traitBanner1, new Hash { { "time", .15f }, { "scale", new Vector3(1.4f, 1.4f, 1.4f) }, { "easetype", "easeInOutCubic" } });
        yield return new WaitForSeconds(.15f);
        iTween.ScaleTo(traitBanner1, new Hash { { "time", .15f }, { "scale", new Vector3(1.2f, 1.2f, 1.2f) }, { "easetype", "easeInOutCubic" } });
    }

	/// <summary>
	/// Clears every saved run key, including equipment, durability, stats and status effects, while
	/// trait unlock keys and traitGem are kept. It then saves the chosen indices, which are -1 when
	/// none was placed, and after 1 second sets the start level and loads the loader scene.
	/// </summary>
	public virtual
    IEnumerator startNewGame()
    {

        //Fresh Game
        PlayerPrefs.DeleteKey("continueGame");
        PlayerPrefs.DeleteKey("newPosTrait");
        PlayerPrefs.DeleteKey("newNegTrait");
        PlayerPrefs.DeleteKey("skill1");
        PlayerPrefs.DeleteKey("skill2");
        PlayerPrefs.DeleteKey("skill3");
        PlayerPrefs.DeleteKey("gold");
        PlayerPrefs.DeleteKey("belt");
        PlayerPrefs.DeleteKey("chest");
        PlayerPrefs.DeleteKey("hands");
        PlayerPrefs.DeleteKey("head");
        PlayerPrefs.DeleteKey("feet");
        PlayerPrefs.DeleteKey("pants");
        PlayerPrefs.DeleteKey("weapon");
        PlayerPrefs.DeleteKey("skill1_durability");
        PlayerPrefs.DeleteKey("skill2_durability");
        PlayerPrefs.DeleteKey("skill3_durability");
        PlayerPrefs.DeleteKey("belt_durability");
        PlayerPrefs.DeleteKey("chest_durability");
        PlayerPrefs.DeleteKey("hands_durability");
        PlayerPrefs.DeleteKey("head_durability");
        PlayerPrefs.DeleteKey("feet_durability");
        PlayerPrefs.DeleteKey("pants_durability");
        PlayerPrefs.DeleteKey("weapon_durability");
        PlayerPrefs.DeleteKey("maxhealthbought");
        PlayerPrefs.DeleteKey("maxmanabought");

        PlayerPrefs.DeleteKey("currentLevel");
        PlayerPrefs.DeleteKey("health");
        PlayerPrefs.DeleteKey("mana");
        PlayerPrefs.DeleteKey("isRoom");
        PlayerPrefs.DeleteKey("hasExtraMoves");
        PlayerPrefs.DeleteKey("hasBleeding");
        PlayerPrefs.DeleteKey("hasBlocking");
        PlayerPrefs.DeleteKey("hasBurning");
        PlayerPrefs.DeleteKey("hasCombatAdvantage");
        PlayerPrefs.DeleteKey("hasPoison");
        PlayerPrefs.DeleteKey("hasSkipTurn");
        PlayerPrefs.DeleteKey("hasStunned");
        PlayerPrefs.DeleteKey("hasNoMoves");

        PlayerPrefs.SetInt("posTrait", positiveSelectionIndex);
        PlayerPrefs.SetInt("negTrait", negativeSelectionIndex);
        yield return new WaitForSeconds(1f);
        // Only in debug mode with a picked level does the run start past level 1.
        if (isDebug && toLvl > 0)
            PlayerPrefs.SetInt("currentLevel", toLvl);
        else
            PlayerPrefs.SetInt("currentLevel", 1);

        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small); Handheld.StartActivityIndicator();

        // WaitForSeconds(0) yields to a later frame, after the indicator has been started, before
        // the scene load.
        yield return new WaitForSeconds(0);
        PlayerPrefs.DeleteKey("doRecord");
        Application.LoadLevel("levelLoading_Loader");
        
    }

	/// <summary>
	/// Keeps the saved run and sets continueGame to 1 when an isRoom key exists. When currentLevel
	/// is 22 and a holder level exists, the held level and any held stats are copied back; for
	/// example, currentLevel 22, currentLevelHolder 7 and healthHolder 40 give currentLevel 7 and
	/// health 40. Stats without a holder key are left as they are.
	/// </summary>
	public virtual
    IEnumerator continueGame()
    {

        if (PlayerPrefs.HasKey("isRoom"))
            PlayerPrefs.SetInt("continueGame", 1);

        if (PlayerPrefs.GetInt("currentLevel") == 22 && PlayerPrefs.HasKey("currentLevelHolder"))
        {
            PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevelHolder"));
            if (PlayerPrefs.HasKey("healthHolder"))
                PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("healthHolder")); 
            if (PlayerPrefs.HasKey("manaHolder"))
                PlayerPrefs.SetInt("mana", PlayerPrefs.GetInt("manaHolder"));
            if (PlayerPrefs.HasKey("belt_durabilityHolder"))
                PlayerPrefs.SetInt("belt_durability", PlayerPrefs.GetInt("belt_durabilityHolder"));
            if (PlayerPrefs.HasKey("chest_durabilityHolder"))
                PlayerPrefs.SetInt("chest_durability", PlayerPrefs.GetInt("chest_durabilityHolder"));
            if (PlayerPrefs.HasKey("hands_durabilityHolder"))
                PlayerPrefs.SetInt("hands_durability", PlayerPrefs.GetInt("hands_durabilityHolder"));
            if (PlayerPrefs.HasKey("head_durabilityHolder"))
                PlayerPrefs.SetInt("head_durability", PlayerPrefs.GetInt("head_durabilityHolder"));
            if (PlayerPrefs.HasKey("feet_durabilityHolder"))
                PlayerPrefs.SetInt("feet_durability", PlayerPrefs.GetInt("feet_durabilityHolder"));
            if (PlayerPrefs.HasKey("pants_durabilityHolder"))
                PlayerPrefs.SetInt("pants_durability", PlayerPrefs.GetInt("pants_durabilityHolder"));
            if (PlayerPrefs.HasKey("weapon_durabilityHolder"))
                PlayerPrefs.SetInt("weapon_durability", PlayerPrefs.GetInt("weapon_durabilityHolder"));
            if (PlayerPrefs.HasKey("skill1_durabilityHolder"))
                PlayerPrefs.SetInt("skill1_durability", PlayerPrefs.GetInt("skill1_durabilityHolder"));
            if (PlayerPrefs.HasKey("skill2_durabilityHolder"))
                PlayerPrefs.SetInt("skill2_durability", PlayerPrefs.GetInt("skill2_durabilityHolder"));
            if (PlayerPrefs.HasKey("skill3_durabilityHolder"))
                PlayerPrefs.SetInt("skill3_durability", PlayerPrefs.GetInt("skill3_durabilityHolder"));
        }

        if (startNewGameBtnAudio)
            audioSrc.PlayOneShot(startNewGameBtnAudio, 1);
        // Waits 0.6 s for the button sound, starts the indicator, then loads LevelLoader, a
        // different scene from the one startNewGame loads.
        yield return new WaitForSeconds(.6f);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small); Handheld.StartActivityIndicator();

        yield return new WaitForSeconds(0);
        PlayerPrefs.DeleteKey("doRecord");
        Application.LoadLevel("LevelLoader");
    }

	/// <summary>
	/// Only writes to the console.
	/// </summary>
	public virtual
	void tutorial()
    {
        print("Tutorial");
    }

	public virtual
	void settings()
    {
        print("Settings");
    }

	/// <summary>
	/// Unity SendMessage calls InitRateUs on components of this GameObject; with the default
	/// options, Unity logs an error if none has it.
	/// </summary>
	public virtual
	void gameCenter()
    {
        SendMessage("InitRateUs");
    }

	/// <summary>
	/// Clears the recording and continue flags before loading the credits scene; Start deletes
	/// isCredits on return.
	/// </summary>
	public virtual
    IEnumerator credits()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small); Handheld.StartActivityIndicator();

        PlayerPrefs.DeleteKey("doRecord");
        PlayerPrefs.DeleteKey("continueGame");

        yield return new WaitForSeconds(.6f);

        Application.LoadLevel("CreditsLoader");
    }

	/// <summary>
	/// Tries the Twitter app link first, timing the call in real time. If OpenURL returns within 1
	/// second, the web profile is opened as well; a longer gap skips it.
	/// </summary>
	public virtual
	void twitterPressed()
    {
        float tmpTime = Time.realtimeSinceStartup;
        Application.OpenURL("twitter:///user?screen_name=studio_dev");
        if (Time.realtimeSinceStartup - tmpTime <= 1f)
            Application.OpenURL("http://www.twitter.com/studio_dev");
    }

	/// <summary>
	/// Same app-then-web pattern as twitterPressed, for a second account.
	/// </summary>
	public virtual
	void twitterFredPressed()
    {
        float tmpTime = Time.realtimeSinceStartup;
        Application.OpenURL("twitter:///user?screen_name=art_dev");
        if (Time.realtimeSinceStartup - tmpTime <= 1f)
            Application.OpenURL("http://www.twitter.com/art_dev");
    }

	/// <summary>
	/// Same app-then-web pattern as twitterPressed, for a third account.
	/// </summary>
	public virtual
	void twitterIanPressed()
    {
        float tmpTime = Time.realtimeSinceStartup;
        Application.OpenURL("twitter:///user?screen_name=sound_dev");
        if (Time.realtimeSinceStartup - tmpTime <= 1f)
            Application.OpenURL("http://www.twitter.com/sound_dev");
    }

    /// <summary>
    /// Casts through the UI camera first and falls back to the main camera, returning the
    /// GameObject of the first collider hit or null. An object with its collider disabled can never
    /// be picked.
    /// </summary>
    public virtual GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = UICamera.ScreenPointToRay(screenPos);
        RaycastHit rayHit = new RaycastHit();

        if (Physics.Raycast(ray, out rayHit))
            return rayHit.collider.gameObject;
        else
        {
            ray = Camera.main.ScreenPointToRay(screenPos);
            return Physics.Raycast(ray, out rayHit) ? rayHit.collider.gameObject : null;
        }            
    }

    /// <summary>
    /// Projects a screen point to world space at depth 1.009 from the UI camera; drag offsets use
    /// its x and y, and drag moves also take its z.
    /// </summary>
    public virtual Vector3 GetWorldPos(Vector2 screenPos)
    {
        return UICamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 1.009f));
    }
}

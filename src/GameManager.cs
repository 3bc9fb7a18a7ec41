/*
 * Acts as the single persistent controller for a point-and-click demo, which turns each left-mouse
 * release into selecting the player or a pet, walking, or interacting with a registered object.
 * Update tests the click against layers in a fixed order: UI, pets, the player, pet-only objects,
 * background objects, and then a plain move. It stores pending targets in walkTarget and
 * petTargetList, and the player and pet callbacks (HandlePlayerFinishWalking,
 * HandlePlayerFinishInteractive, HandlePetFinishMoving) read them to finish the interaction. Each
 * loaded level clears the registrations, so scene objects must call AddPet and AddClickBehavior
 * again. It also keeps the window at 4:3 and saves level progress.
 */
using UnityEngine;
using System.Collections.Generic;
// demo logic
public class GameManager : MonoBehaviour
{
	// layers
	const int LAYER_UI = 5;
	const int LAYER_BACKGROUND_OBJECT = 9;
	const int LAYER_CHARACTER = 10;
	const int LAYER_PET = 11;
	const int LAYER_PET_BACKGROUND_OBJECT = 15;
	// sreen config
	const int SCREEN_MIN_WIDTH = 512;
	const int SCREEN_MIN_HEIGHT = 384;
	const float SCREEN_STANDARD_RATIO = 3.0f / 4.0f;
	// access
	public static GameManager gmInstance = null;
	/// <summary>
	/// Reads the static field, which Awake normally fills; before that it searches for the object
	/// tagged GameController, and if none exists it logs an error and returns null.
	/// </summary>
	public static GameManager instance
	{
		get
		{
			if (null == gmInstance)
			{
				// Find GameController in the game scene
				GameObject go = GameObject.FindWithTag("GameController");
				if (go) {
					gmInstance = go.GetComponent<GameManager>();
				}
				else {
					Debug.LogError("Cannot find GameManager !");
				}
			}
			return gmInstance;
		}
	}
	public LevelManager levelManager
	{
		get { return lvlManager;  }
		set
		{
			lvlManager = value;
			// Assigning a level manager also resets the main camera's limits, so Camera.main must
			// carry a CameraController when this setter runs.
			Camera.main.GetComponent<CameraController>().ResetLimitation();
			
		}
	}
	public SwitchButtonController switchButtonController
	{
		get { return switchButton; }
		set { switchButton = value; }
	}
	public PlayerController player
	{
		get { return playerController; }
		set { playerController = value; }
	}
	public int LevelProgress
	{
		get { return levelProgress; }
	}
	public bool ReverseUpstairs
	{
		get { return reverseUpstairs; }
	}
	// config
	public Texture2D cursorTex = null;
	[HideInInspector]
	public bool useSpecialControlMode = true;
	[HideInInspector]
	public bool isPlayerFreeMoveable = true;
	[HideInInspector]
	public bool isPetFreeMoveable = true;
	[HideInInspector]
	public bool petAvailable = false;
	[HideInInspector]
	public bool playerAvailable = true;
	[HideInInspector]
	public bool playerControllable = true;
	[HideInInspector]
	public bool enableShotcut = false;
	public Texture2D guiTexture;
	private SwitchButtonController switchButton = null;
	
	/// <summary>
	/// Registries filled by scene objects and emptied by ClearData on every level load; lookups
	/// compare by GameObject.
	/// </summary>
	private List<ClickHandler> clickList = new List<ClickHandler>();
	private List<PetClickHandler> petClickList = new List<PetClickHandler>();
	private bool startFromLeft = true;
	/// <summary>
	/// Parallel lists: AddPet appends to both, so slot i of petTargetList holds the object pet i is
	/// heading for, or null. Clicks index them with PetController.Index, so that value is expected
	/// to match the order in which pets were added.
	/// </summary>
	private List<PetController> petControllerList = new List<PetController>();
	private List<GameObject> petTargetList = new List<GameObject>();
	
	/// <summary>
	/// Object the player is walking toward or interacting with, resolved when the player reports it
	/// has finished walking or interacting.
	/// </summary>
	private GameObject walkTarget = null;
	private bool isLeavingLevel = false;

	private string nextLevel = string.Empty;
	private string loadingScene = string.Empty;
	
	private LevelManager lvlManager = null;
	private PlayerController playerController = null;
	
	/// <summary>
	/// Index into petControllerList; -1 means the player, not a pet, is selected.
	/// </summary>
	private int selectedPet = -1;
	
	private GameObject popup;
	
	//level
	private int levelProgress =1;
	private bool reverseUpstairs = false;
	
	private bool useCustomCursor = false;
	
	/// <summary>
	/// Window size seen at the end of the previous SetResolution; heightToSet is the height
	/// requested after a width change, and 0 means nothing is pending.
	/// </summary>
	private int lastWidth;
	private int lastHeight;
	private int heightToSet;
	public PetController GetPet(int petIndex = 0)
	{
		// An index outside the registered pets throws ArgumentOutOfRangeException from the list.
		return petControllerList[petIndex];
	}
	public int GetSelectedPet()
	{
		return selectedPet;
	}
	public void AddPet(PetController pet)
	{
		petControllerList.Add(pet);
		petTargetList.Add(null);
	}
	public void DisablePlayer()
	{
		playerAvailable = false;
		// Dropping the player's current target stops an in-progress walk from finishing after the
		// player is disabled.
		if (player)
		{
			player.ClearTarget();
		}
	}
	public void EnablePlayer()
	{
		playerAvailable = true;
	}
	public void DisablePlayerControl()
	{
		playerControllable = false;
	}
	public void EnablePlayerControl()
	{
		playerControllable = true;
	}
	public void DisablePet()
	{
		petAvailable = false;
	}
	public void EnablePet()
	{
		petAvailable = true;
	}
	public void EnableHandCursor()
	{
		// The system cursor is hidden while OnGUI draws cursorTex at the mouse position instead.
		Cursor.visible = false;
		useCustomCursor = true;
	}
	public void DisableHandCursor()
	{
		Cursor.visible = true;
		useCustomCursor = false;
	}
	public void DisableSwitchButton()
	{
		switchButton.gameObject.SetActive(false);
	}
	public void EnableSwitchButton()
	{
		switchButton.gameObject.SetActive(true);
	}
	public void PlaySwitchButtonAppearAnimation()
	{
		switchButton.PlayAppearAnimation();
	}
	/// <summary>
	/// This steps to the next selectable pet that is idle or moving (switch target 0). After the
	/// last pet it falls back to the player (target 1). If the player is unavailable it starts over
	/// from -1 once at most, so with no eligible pet and no available player nothing is selected.
	/// </summary>
	public void SwitchTarget()
	{
		bool fromFirstPet = -1 == selectedPet;
		if (selectedPet != -1)
		{
			petControllerList[selectedPet].SetSelected(false);
		}
		// The search begins after the current selection and skips pets that are inactive,
		// unselectable, or busy (neither idle nor moving). Example: with pets 0 and 1 and pet 0
		// selected, only pet 1 is checked before falling back to the player.
		while (selectedPet < petControllerList.Count - 1)
		{
			++selectedPet;
			if (petControllerList[selectedPet].isActiveAndEnabled && petControllerList[selectedPet].IsSelectable)
			{
				if (petControllerList[selectedPet].IsIdle() || petControllerList[selectedPet].IsMoving())
				{
					player.SetSelected(false);
					petControllerList[selectedPet].SetSelected(true);
					switchButton.SetTarget(0);
					switchButton.PlaySwitchSound();
					return;
				}
			}
		}
		selectedPet = -1;
		if (player.isActiveAndEnabled && playerAvailable)
		{
			switchButton.SetTarget(1);
			switchButton.PlaySwitchSound();
			player.SetSelected(true);
		}
		else if (!fromFirstPet)
		{
			SwitchTarget();
		}
	}
	public void AddClickBehavior(ClickHandler click)
	{
		// Registering the same handler twice keeps a single entry.
		if (clickList.IndexOf(click) == -1)
		{
			clickList.Add(click);
		}
	}
	public void RemoveClickBehavior(ClickHandler click)
	{
		if (clickList.IndexOf(click) != -1)
		{
			clickList.Remove(click);
		}
	}
	public void AddPetClickBehavior(PetClickHandler click)
	{
		if (petClickList.IndexOf(click) == -1)
		{
			petClickList.Add(click);
		}
	}
	public void RemovePetClickBehavior(PetClickHandler click)
	{
		if (petClickList.IndexOf(click) != -1)
		{
			petClickList.Remove(click);
		}
	}
	// event handles
	public void HandlePlayerFinishInteractive()
	{	
		// Runs after the player's interactive animation. A handler with a popup pauses the player
		// and shows the popup, and ClosePopup later resumes the animation; a handler without one
		// acts directly.
		if (null != walkTarget)
		{
			ClickHandler click = FindClickScriptInList(walkTarget);
			if (click)
			{
				if (null != click.popup)
				{
					player.PauseAnimation();
					ShowPopup(click.popup);
				}
				else
				{
					click.HandleClick();
				}
			}
		}
		walkTarget = null;
	}
	
	public void HandlePlayerFinishWalking()
	{
		// Leaving a level takes priority over any target. Otherwise the clicked object is handled
		// with isForce set, so the player is not sent walking again. walkTarget is kept only when
		// an interactive animation was started, so HandlePlayerFinishInteractive can complete it.
		if (isLeavingLevel)
		{
			SwitchScene();
			isLeavingLevel = false;
		}
		else if (null != walkTarget)
		{
			ClickHandler click = FindClickScriptInList(walkTarget);
			if (click)
			{
				HandleObjectClick(click, true);
				if (string.Empty == click.interactiveAnim)
					{
						walkTarget = null;
					}
			}
			else
			{
				walkTarget = null;
			}
		}
	}

	public void HandlePetFinishMoving(int petIndex)
	{
		// Consumes the pet's stored target: its PetClickHandler runs, and the slot is cleared even
		// when no handler is registered.
		GameObject target = petTargetList[petIndex];
		if (null != target)
		{
			PetClickHandler click = FindPetClickScriptInList(target);
			if (click)
			{
				HandleObjectClickForPet(click, petIndex);
			}
			petTargetList[petIndex] = null;
		}
	}

	public void LeaveLevel(bool isRight = true)
	{
		// Repeat calls are ignored while a level change is in progress; ClearData resets the flag
		// on the next level load.
		if (isLeavingLevel)
		{
			return;
		}
		loadingScene = string.Empty;
		nextLevel = levelManager.GetNextLevel(out loadingScene);
		reverseUpstairs = levelManager.reverseUpstairs;
		isLeavingLevel = true;
		// Progress only moves forward. Example: leaving build index 2 with progress 2 stores 3,
		// while progress 5 stays 5.
		if( levelProgress <= Application.loadedLevel)
		{
			levelProgress = Application.loadedLevel + 1;
			Save();
		}
		LoadScene();
		
	}
	
	public bool IsStartFromLeft()
	{
		return startFromLeft;
	}

	public void ReloadCurrentLevel()
	{
		Camera.main.GetComponent<SceneLoad>().StartSplash(Application.loadedLevelName, 1);
	}
	
	void Awake()
	{
		// The first instance claims the singleton and survives scene loads; a copy placed in a
		// reloaded scene destroys itself before it can read or overwrite prefs.
		if (null == gmInstance)
		{
			gmInstance = this;
		}
		else if (this != gmInstance)
		{
			Destroy(gameObject);
			return;
		}
		lastWidth = Screen.width;
		lastHeight = Screen.height;
		Load();
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// The window is kept at 4:3 even while loading, but clicks and shortcuts are ignored until
		// the level change finishes.
		SetResolution();
		if (Application.isLoadingLevel || isLeavingLevel)
		{
			return;
		}
		// When enableShotcut is set, keys 0–5 or Q, W, E, R, T, Y load build indices 0–5, and M
		// toggles useSpecialControlMode.
		if (enableShotcut)
		{
			if (Input.GetKeyDown (KeyCode.Alpha0) || Input.GetKeyDown (KeyCode.Q)) {
				Application.LoadLevel (0);
			} else if (Input.GetKeyDown (KeyCode.Alpha1) || Input.GetKeyDown (KeyCode.W)) {
				Application.LoadLevel (1);
			} else if (Input.GetKeyDown (KeyCode.Alpha2) || Input.GetKeyDown (KeyCode.E)) {
				Application.LoadLevel (2);
			} else if (Input.GetKeyDown (KeyCode.Alpha3) || Input.GetKeyDown (KeyCode.R)) {
				Application.LoadLevel (3);
			} else if (Input.GetKeyDown (KeyCode.Alpha4) || Input.GetKeyDown (KeyCode.T)) {
				Application.LoadLevel (4);
			} else if (Input.GetKeyDown (KeyCode.Alpha5) || Input.GetKeyDown (KeyCode.Y)) {
				Application.LoadLevel (5);
			} else if (Input.GetKeyDown (KeyCode.M)) {
				useSpecialControlMode = !useSpecialControlMode;
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			// Raycasts with a zero direction act as point tests at the clicked world position.
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			// m_hit from UI
			RaycastHit2D m_hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, 1 << LAYER_UI);
			// A responsive UI handler consumes the click. A click that hits no UI while a popup is
			// open only closes the popup. A UI hit without a responsive handler falls through to
			// the world checks.
			if (null != m_hit.collider)
			{
				GameObject target = m_hit.collider.gameObject;
				ClickHandler click = FindClickScriptInList(target);
				if (click && click.isResponsable)
				{
					HandleUIClick(click);
					return;
				}
			}
			else if (null != popup)
			{
				ClosePopup();
				return;
			}
			// is Pet
			RaycastHit2D[] petColliders = Physics2D.RaycastAll(pos, Vector2.zero, Mathf.Infinity, 1 << LAYER_PET);
			// When pets overlap, the collider with the highest SpriteRenderer sortingOrder wins.
			// For example, orders 2 and 5 pick 5. Because maxOrder starts at -1, only orders of 0
			// or more can be picked, and every pet collider needs a SpriteRenderer.
			int maxOrder = -1;
			int orderInLayer = 0;
			m_hit = new RaycastHit2D();
			for(int i = 0; i < petColliders.Length; ++i)
			{
				orderInLayer = petColliders[i].collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				if (orderInLayer > maxOrder)
				{
					maxOrder = orderInLayer;
					m_hit = petColliders[i];
				}
			}
			// hit pet
			if (null != m_hit.collider && "Pet" == m_hit.collider.gameObject.tag)
			{
				PetController pet = m_hit.collider.gameObject.GetComponent<PetController>();
				int petIndex = pet.Index;
				// Clicking a different pet first deselects the current one, so an idle, available
				// pet can then be selected. Otherwise the click may walk the player to the pet's
				// x, but only when pets can't move freely or the selected pet is jumping.
				if (selectedPet != -1 && selectedPet != petIndex)
				{
					petControllerList[selectedPet].SetSelected(false);
					selectedPet = -1;
				}
				if (petAvailable && pet.IsIdle() )
				{
					if (selectedPet == -1)
					{
						// select
						pet.SetSelected(true);
						player.SetSelected(false);
						selectedPet = petIndex;
						switchButton.SetTarget(0);
						switchButton.PlaySwitchSound();
					}
				}
				else if (playerAvailable && playerControllable)
				{
					if (!isPetFreeMoveable 
						|| (selectedPet >= 0 && selectedPet < petControllerList.Count && petControllerList[selectedPet].IsJumping() ))
					{
						if ((isPlayerFreeMoveable && player.IsMoving()) || player.IsIdle())
						{
							player.StartMoving(pos.x);
						}
					}
				}
				return;
			}
			// is hit Player
			m_hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, 1 << LAYER_CHARACTER);
			// Clicking the player hands selection back to the player when it can act. Otherwise a
			// selected, movable pet walks to the click on its own layer. Either way the click
			// stops here.
			if (null != m_hit.collider && "Player" == m_hit.collider.gameObject.tag)
			{
				// handle player action
				// lock when pet movable and noly pet unlocked, cannot
				if (playerAvailable && playerControllable)
				{
					if ((isPlayerFreeMoveable && player.IsMoving()) 
						|| player.IsIdle())
					{
						if (selectedPet != -1) {
							player.SetSelected(true);
							petControllerList[selectedPet].SetSelected(false);
							selectedPet = -1;
							switchButton.SetTarget(1);
							switchButton.PlaySwitchSound();
						}
						return;
					}
				}
				// handle pet action
				if (petAvailable && selectedPet != -1 && IsPetMovable(petControllerList[selectedPet]))
				{
					MovePet(selectedPet, pos, petControllerList[selectedPet].charaLayer);
				}
				return;
			}
			// is hit PetClickObject
			m_hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, 1 << LAYER_PET_BACKGROUND_OBJECT);
			// Pet-only objects react only for a selected, movable pet and a registered
			// PetClickHandler; anything else falls through to the background checks.
			if (null != m_hit.collider && selectedPet >= 0 && selectedPet < petControllerList.Count)
			{
				// move selected pet
				GameObject target = m_hit.collider.gameObject;
				PetController pet = petControllerList[selectedPet];
				if (petAvailable && selectedPet != -1 && IsPetMovable(pet))
				{
					// target can be clicked
					PetClickHandler petClick = FindPetClickScriptInList(target);
					if (petClick)
					{
						HandleObjectClickForPet(petClick, pet.Index);
						return;
					}
				}
			}

			// is hit BackgroundObject
			m_hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity, 1 << LAYER_BACKGROUND_OBJECT);
			if (null != m_hit.collider)
			{
				GameObject target = m_hit.collider.gameObject;
				
				// only when player is selected and pet is inactive
				if (selectedPet == -1 && playerAvailable && playerControllable)
				{
					if ((isPlayerFreeMoveable && player.IsMoving()) 
						|| player.IsIdle())
					{					
						ClickHandler click= FindClickScriptInList(target);
						
						if (click && click.isResponsable)
						{
							// emit event 
							HandleObjectClick(click);
							return;
						}
					}
				}
			}
			// if pet is active and touch to wlak, pet will cancel the interact event
			if (petAvailable && selectedPet != -1 && IsPetMovable(petControllerList[selectedPet]))
			{
				// cancel pet start target event
				if (null != petTargetList[selectedPet])
				{
					petTargetList[selectedPet].GetComponent<PetClickHandler>().Release();
					petTargetList[selectedPet] = null;
				}
				MovePet(selectedPet, pos, petControllerList[selectedPet].charaLayer);
			}
			// handle player action
			else if (playerAvailable && playerControllable && selectedPet == -1 && null != player)
			{
				if ((isPlayerFreeMoveable && player.IsMoving())
					|| player.IsIdle())
				{			
					walkTarget = null;
					player.StartMoving(pos.x);
				}
			}
		}
	}
	
	void OnGUI()
	{
		// The side masks are drawn before the cursor so the cursor stays on top.
		SetScreenMask();
		if (!useCustomCursor)
		{
			return;
		}
		// The cursor is shifted 18 px left and its y is flipped, because GUI rects start at the
		// top while mouse positions start at the bottom. Its size scales with the window: at
		// 1024x768 it is 21.5 x 28.5.
		Vector3 cursorOffset = new Vector3(18,0);
		Vector3 curPos = Input.mousePosition - cursorOffset;
		float width = 43.0f * (Screen.width / 2048.0f);
		float height = 57.0f * (Screen.height / 1536.0f);
		GUI.DrawTexture (new Rect(curPos.x, Screen.height - curPos.y, width, height), cursorTex);
	}

	/// <summary>
	/// Resets per-level state only. levelProgress, the popup and the control flags other than
	/// petAvailable and playerAvailable carry over between levels.
	/// </summary>
	private void ClearData()
	{
		// clear member
		walkTarget = null;
		isLeavingLevel = false;
		startFromLeft = true;

		lvlManager = null;
		playerController = null;

		petAvailable = false;
		playerAvailable = true;
		
		selectedPet = -1;
		petTargetList.Clear();

		clickList.Clear();
		petClickList.Clear();
		petControllerList.Clear();
	}
	
	bool MovePet(int petIndex, Vector2 pos, int layer)
	{
		PetController pet = petControllerList[petIndex];
		return pet.StartMoving(pos, layer);
	}
	
	void OnLevelWasLoaded(int index)
	{
		ClearData();
		Camera.main.backgroundColor = Color.black;
		Camera.main.GetComponent<CameraController>().ResetPosition();
	}
	
	/// <summary>
	/// Linear search by GameObject; returns null when the object never registered a handler.
	/// </summary>
	ClickHandler FindClickScriptInList(GameObject obj)
	{
		ClickHandler item;
		for(int i = 0; i < clickList.Count; ++i)
		{
			item = clickList[i];
			if (item.gameObject == obj)
			{
				return item;
			}
		}
		return null;
	}
	
	PetClickHandler FindPetClickScriptInList(GameObject obj)
	{
		PetClickHandler item;
		for(int i = 0; i < petClickList.Count; ++i)
		{
			item = petClickList[i];
			if (item.gameObject == obj)
			{
				return item;
			}
		}
		return null;
	}
	
	void HandleUIClick(ClickHandler click)
	{
		click.HandleClick();
	}

	void HandleObjectClick(ClickHandler click, bool isForce = false)
	{
		GameObject target = click.gameObject;
		// handle player
		float objectX = target.transform.position.x;
		// The stand point is objectX plus targetPosOffset, with the offset negated when
		// doubleDirection is set and the object is right of the player. Example: object at 10,
		// player at 4, offset 2 gives toX 8 and distance 4, so the player is close when
		// activeRange is at least 4.
		bool isRight = (objectX - player.charaPosition) > 0;
		int doubleDirection = (isRight && click.doubleDirection) ? -1 : 1;
		float toX = objectX + click.targetPosOffset * doubleDirection;

		float distance = toX - player.charaPosition;
		bool isPlayerClose =  (isRight && (distance >= 0 && distance <= click.activeRange))
			||(!isRight && (distance <= 0 && -distance <= click.activeRange));
		// start walk to target
		if (!isForce && !click.responseImmediately
		    && click.needPlayerBeClose
		    && !isPlayerClose
		    && player.StartMoving(toX, click.breakLimitation)) {
			// The walk was started, so the click is finished later by HandlePlayerFinishWalking.
			// On the first click, lockOnFirstClick disables player control until that completion
			// calls EnablePlayerControl.
			walkTarget = target;
			if (click.lockOnFirstClick && !click.IsClicked)
			{
				DisablePlayerControl();
				click.IsClicked = true;
			}
		}
		else {
			// fit with target
			if ((isRight && !player.IsFacingRight()) || 
				(!isRight && player.IsFacingRight())){
				// The player turns toward the object only when closeness matters. Objects without
				// doubleDirection always leave the player facing right.
				if (click.needPlayerBeClose) {
					player.Flip();
				}
			}
			if (!click.doubleDirection && !player.IsFacingRight()) {
				player.Flip();
			}
			if (click.isFixed)
			{
				// A fixed object snaps the player to leftFixedPos when facing right and to
				// rightFixedPos otherwise.
				player.SetPosition(player.IsFacingRight() ? click.leftFixedPos : click.rightFixedPos);
			}
			
			EnablePlayerControl();
			if (string.Empty != click.interactiveAnim) {
				// start interactive
				player.StartInteractive(click.interactiveAnim);
				walkTarget = target;
			}
			else {
				// instant popup
				click.HandleClick();
			}
			if (click.lockOnFirstClick && !click.IsClicked)
			{
				click.IsClicked = true;
			}
		}
	}

	void HandleObjectClickForPet(PetClickHandler click, int petIndex)
	{
		Vector2 land = click.landPos;
		// Objects that don't need the pet nearby run at once. Objects whose layer is not above the
		// pet's charaLayer are ignored.
		if (!click.needPetBeClose)	// play anim at lank pos directly
		{
			click.HandleClick();
			return;
		}
		else if(click.layer <= petControllerList[petIndex].charaLayer) // player cannot achieve
		{
			return;
		}
		// Approaching from the right adds rightPosOffset to the landing x. If the move starts, the
		// target is stored and occupied for HandlePetFinishMoving; if it doesn't, the click runs
		// immediately.
		if (land.x < petControllerList[petIndex].charaPosition)
		{
			land += new Vector2(click.rightPosOffset, 0);
		}
		if (MovePet(petIndex, land, click.layer))
		{
			petTargetList[petIndex] = click.gameObject;
			click.Ocuupy();
		}
		else {
			click.HandleClick();
		}
	}
	
	void ShowPopup(GameObject p)
	{
		// Closing the previous popup also resumes the player's animation, so only one popup is
		// ever open.
		if (null != popup)
		{
			ClosePopup();
		}
		p.SetActive(true);
		popup = p;
	}
	void ClosePopup()
	{
		if (null != popup)
		{
			popup.SetActive(false);
			popup = null;
		}
		player.ResumeAnimation();
	}

	void SwitchScene()
	{
		string splashLevel = string.Empty;
		nextLevel = levelManager.GetNextLevel(out splashLevel);
		reverseUpstairs = levelManager.reverseUpstairs;
		levelManager.OnLeft();
		// With no splash scene the next level loads at once. Otherwise the splash plays first and
		// LoadScene runs 7 seconds later.
		if (string.Empty == splashLevel)
		{
			LoadScene();
		}
		else
		{
			Camera.main.GetComponent<SceneLoad>().StartSplash(splashLevel, 3);
			Invoke("LoadScene", 7);
		}
	}
	
	void LoadScene()
	{
		levelManager.OnLeft();
		SplashNextLevel();
	}

	void SplashNextLevel()
	{
		// A pending loading scene is shown first and then cleared, and LoadScene is scheduled
		// again, so the second pass reaches nextLevel. A level change with a loading scene
		// therefore takes two splashes.
		if (string.Empty != loadingScene)
		{
			Camera.main.GetComponent<SceneLoad>().StartSplash(loadingScene, 3);
			loadingScene = string.Empty;
			Invoke("LoadScene", 7);
		}
		else {
			Camera.main.GetComponent<SceneLoad>().StartSplash(nextLevel, 3);
			nextLevel = string.Empty;
		}
	}
	bool IsPetMovable(PetController pet)
	{
		// An idle pet can always be moved; a busy pet can be moved only when free movement is on
		// and it isn't jumping.
		return (isPetFreeMoveable && !pet.IsJumping()) || pet.IsIdle();
	}
	void Save()
	{
		PlayerPrefs.SetInt("LUNA_DEMO_PROGRESS_VER_0.1", levelProgress);
	}
	void Load()
	{
		
		// A missing key reads as 0, which is raised to the minimum progress of 1.
		levelProgress = Mathf.Max(PlayerPrefs.GetInt("LUNA_DEMO_PROGRESS_VER_0.1"), 1);
	}
	void SetScreenMask()
	{
		float width = Screen.width;
		float height = Screen.height;
		float ratio = height / width;
		// left, right side masks
		if (ratio < SCREEN_STANDARD_RATIO)
		{
			// Draws bars only when the window is wider than 4:3. Example: at 1920x1080 the ratio
			// is 0.5625, the 4:3 area is 1440 wide, and each side bar is 240 px.
			float xLeft = (width - height / SCREEN_STANDARD_RATIO) * 0.5f;
			float yLeft = height;
			GUI.DrawTexture(new Rect(0.0f, 0.0f, xLeft, yLeft), guiTexture);
			GUI.DrawTexture(new Rect(width - xLeft, 0.0f, xLeft, yLeft), guiTexture);
		}
	}
	void SetResolution()
	{
		int width = Screen.width;
		int height = Screen.height;
		// A width change keeps the width (at least 512) and requests a 3/4 height, for example
		// 1000 gives 750, and remembers that height. If a later frame shows a different height,
		// the width is rebuilt from the height instead. A change in height alone sets the width to
		// 4/3 of the height, with a minimum height of 384.
		if (heightToSet!=0 && height != heightToSet)
		{
			height = Mathf.Max(height, SCREEN_MIN_HEIGHT);
			int width4by3 = (int)Mathf.Round(height / 3f * 4f);
			heightToSet=0;
			Screen.SetResolution(width4by3, height, false);
		}
		else if (lastWidth != width)
		{
			width = Mathf.Max(width, SCREEN_MIN_WIDTH);
			int height4by3 = (int)Mathf.Round(width / 4f * 3f);
			heightToSet = height4by3;
			Screen.SetResolution(width, height4by3, false);
		}
		else if (lastHeight != height)
		{
			height = Mathf.Max(height, SCREEN_MIN_HEIGHT);
			int width4by3 = (int)Mathf.Round(height / 3f * 4f);
			Screen.SetResolution(width4by3, height, false);
		}
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}
}

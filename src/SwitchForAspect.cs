/*
 * Picks a landscape or portrait set of UI objects from the camera's aspect ratio and wires the
 * chosen set into the Game, JumpPrefab and MenuButtons scripts, so they drive whichever panels and
 * labels are on screen. Start makes the first choice and shows the matching title panel.
 * FixedUpdate then watches the aspect, and when it crosses 1 it moves each open panel to its
 * counterpart in the other orientation and repoints all the shared references. The isPortrait flag
 * records which set is wired in, so each swap runs once per crossing rather than every step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SwitchForAspect : MonoBehaviour {
	public Camera camera;
	/// <summary>
	/// Compared with the live aspect in FixedUpdate; it is also copied into MenuButtons so both
	/// scripts agree on the current layout.
	/// </summary>
	public bool isPortrait;
	public MenuButtons menubuttonsscript;
	public Jump jumpscript;
	public Game gamescript;
	public JumpPrefab JPScript;
	public Camera1 cam1script;
	public GameObject titlePanelLandscape, tutcomplete, tutcompletep, arcadegameover, arcadegameoverp, leaderboard, leaderboardp, healthbargrouplandscape, healthbargroupportrait;
	public GameObject titlePanelPortrait, levelpanelparent, levelpanelparentp, arcardelevelpanelparentp, arcadeLevelPanelParent, darkpanel, settingsPanel, unlockPanel, unlockpanelp, ingamepanelland, ingamepanelportrait;
	public Text scorelabelland, scorelabelP, combolabelland, combolabelP, multilabelland, multilabelP;
	public GameObject multiborderland, multiborderP;
	public Transform combolabelpointland, combolabelpointP, scorelabelpointland, scorelabelpointP;
	public GameObject CharSelectLand, CharSelectPort;
	
	public CanvasGroup ingamecanvasto;
	public CanvasGroup igc;
	public CanvasGroup igcp;
	public GameObject crashpanelP;
	public GameObject crashpanelL;
	
	void Start () {
		// Whatever camera is assigned in the inspector is replaced by the Camera found on this
		// object or one of its parents.
		camera = gameObject.GetComponentInParent<Camera> ();
		// Aspect is width divided by height, so above 1 means landscape; a square view of exactly
		// 1 falls to the portrait branch.
		if (camera.aspect > 1) {
			gamescript.inGamePanel = ingamepanelland;
			
			gamescript.inGamePanelCG = igc;
			
			gamescript.titlePanel = titlePanelLandscape;
			gamescript.scoreLabel = scorelabelland;
			gamescript.comboLabel = combolabelland;
			gamescript.multiplierLabel = multilabelland;
			gamescript.multilabelborder = multiborderland;
			gamescript.combolabelPoint = combolabelpointland.position;
			gamescript.scorelabelPoint = scorelabelpointland.position;
			JPScript.inGamePanel = ingamepanelland;
			isPortrait = false;
			menubuttonsscript.titlepanel = titlePanelLandscape;
			menubuttonsscript.isPortrait = false;
			titlePanelPortrait.SetActive (false);
			titlePanelLandscape.SetActive (true);
			gamescript.titlePanel = titlePanelLandscape;
		} else {//if the aspect is normal portrait etc
			gamescript.inGamePanel = ingamepanelportrait;
			gamescript.inGamePanelCG = igcp;
			gamescript.titlePanel = titlePanelPortrait;
			menubuttonsscript.titlepanel = titlePanelPortrait;
			JPScript.inGamePanel = ingamepanelportrait;
			isPortrait = true;
			menubuttonsscript.isPortrait = true;
			gamescript.scoreLabel = scorelabelP;
			gamescript.comboLabel = combolabelP;
			gamescript.multiplierLabel = multilabelP;
			gamescript.multilabelborder = multiborderP;
			gamescript.combolabelPoint = combolabelpointP.position;
			gamescript.scorelabelPoint = scorelabelpointP.position;
			titlePanelPortrait.SetActive (true);
			titlePanelLandscape.SetActive (false);
			gamescript.titlePanel = titlePanelPortrait;
		}
	}

	/// <summary>
	/// Acts only when the aspect is strictly above or below 1 and disagrees with isPortrait; at
	/// exactly 1 neither branch runs and the current layout stays.
	/// </summary>
	void FixedUpdate () {
		
		if (camera.aspect > 1) {
			if (isPortrait == true) {
				// Finishes every running tween at once, so tweens on the outgoing panels reach
				// their end values before those panels are hidden and references are moved.
				DOTween.CompleteAll();
				// Read from the outgoing canvas group before gamescript.inGamePanelCG is
				// repointed, then copied onto the new group, whose alpha is forced to fully
				// visible.
				bool wasInteractable = gamescript.inGamePanelCG.interactable;
				if (ingamepanelportrait.activeSelf == true) {
					ingamepanelportrait.SetActive (false);
					ingamepanelland.SetActive (true);
				}
				if (crashpanelP.activeSelf == true) {
					crashpanelP.SetActive (false);
					crashpanelL.SetActive (true);
				}

				gamescript.inGamePanel = ingamepanelland;
			
				gamescript.inGamePanelCG = igc;
				gamescript.inGamePanelCG.alpha = 1f;
				gamescript.inGamePanelCG.interactable = wasInteractable;

				gamescript.titlePanel = titlePanelLandscape;
				gamescript.scoreLabel = scorelabelland;
				gamescript.comboLabel = combolabelland;
				gamescript.multiplierLabel = multilabelland;
				gamescript.multilabelborder = multiborderland;
				gamescript.combolabelPoint = combolabelpointland.position;
				gamescript.scorelabelPoint = scorelabelpointland.position;
				JPScript.inGamePanel = ingamepanelland;
				isPortrait = false;
				menubuttonsscript.titlepanel = titlePanelLandscape;
				menubuttonsscript.isPortrait = false;
				// Score and combo text start empty on the new labels, while the multiplier label
				// is rebuilt from the current value, e.g. a multiplier of 3 shows "3x".
				gamescript.scoreLabel.text = string.Empty;
				gamescript.comboLabel.text = string.Empty;
				multilabelland.text = gamescript.scoreMultiplier.ToString () + "x";
				if (titlePanelPortrait.activeSelf == true) {
					titlePanelPortrait.SetActive (false);
					titlePanelLandscape.SetActive (true);
				}
				
				// MenuButtons prepares the landscape level select before the parents are swapped;
				// the panel at onLevelPanel - 1 is then reactivated, so onLevelPanel counts from 1
				// (2 selects levelPanels[1]).
				if (levelpanelparentp.activeSelf == true) {
				
					menubuttonsscript.SetUpForLevelSelect ();
					
					levelpanelparentp.SetActive (false);
					levelpanelparent.SetActive (true);
					menubuttonsscript.levelPanels [menubuttonsscript.onLevelPanel - 1].SetActive (true);
				}
				// The arcade level select reuses the same levelPanels list and onLevelPanel index
				// as the normal level select.
				if (arcardelevelpanelparentp.activeSelf == true) {
				
					menubuttonsscript.SetUpForArcadeLevelSelect ();
					
					arcardelevelpanelparentp.SetActive (false);
					arcadeLevelPanelParent.SetActive (true);
					menubuttonsscript.levelPanels [menubuttonsscript.onLevelPanel - 1].SetActive (true);
				}
				if (tutcompletep.activeSelf == true) {
				
					tutcompletep.SetActive (false);
					tutcomplete.SetActive (true);
				}
				if (arcadegameoverp.activeSelf == true) {
				
					arcadegameoverp.SetActive (false);
					arcadegameover.SetActive (true);
				}
				if (CharSelectPort.activeSelf == true) {
				
					CharSelectPort.SetActive (false);
					CharSelectLand.SetActive (true);
				}
				if (leaderboardp.activeSelf == true) {
				
					leaderboardp.SetActive (false);
					leaderboard.SetActive (true);
				}
				if (healthbargroupportrait.activeSelf == true) {
				
					healthbargroupportrait.SetActive (false);
					healthbargrouplandscape.SetActive (true);
				}
			}
		} else if (camera.aspect < 1) {
			if (isPortrait == false) {
				// Mirrors the landscape branch. Here the crash panel is swapped at the end of the
				// branch rather than before the references change.
				DOTween.CompleteAll();
				
				if (ingamepanelland.activeSelf == true) {
					ingamepanelportrait.SetActive (true);
					ingamepanelland.SetActive (false);
				}
				// Read after the panel swap, but still before the canvas group reference changes,
				// so the value comes from the landscape group.
				bool wasInteractable = gamescript.inGamePanelCG.interactable;
				gamescript.inGamePanel = ingamepanelportrait;
			
				gamescript.inGamePanelCG = igcp;
				gamescript.inGamePanelCG.alpha = 1f;
				gamescript.inGamePanelCG.interactable = wasInteractable;
				
				gamescript.titlePanel = titlePanelPortrait;
				menubuttonsscript.titlepanel = titlePanelPortrait;
				JPScript.inGamePanel = ingamepanelportrait;
				isPortrait = true;
				menubuttonsscript.isPortrait = true;
				gamescript.scoreLabel = scorelabelP;
				gamescript.comboLabel = combolabelP;
				gamescript.multiplierLabel = multilabelP;
				gamescript.multilabelborder = multiborderP;
				gamescript.combolabelPoint = combolabelpointP.position;
				gamescript.scorelabelPoint = scorelabelpointP.position;
				gamescript.scoreLabel.text = string.Empty;
				gamescript.comboLabel.text = string.Empty;
				multilabelP.text = gamescript.scoreMultiplier.ToString () + "x";
				if (titlePanelLandscape.activeSelf == true) {
					titlePanelPortrait.SetActive (true);
					titlePanelLandscape.SetActive (false);
				}

				// Uses the portrait set-up calls of MenuButtons, then reactivates the same 1-based
				// panel index as the landscape branch.
				if (levelpanelparent.activeSelf == true) {
				
					menubuttonsscript.SetUpForLevelSelectP ();
					
					levelpanelparentp.SetActive (true);
					levelpanelparent.SetActive (false);
					menubuttonsscript.levelPanels [menubuttonsscript.onLevelPanel - 1].SetActive (true);
				}
				if (arcadeLevelPanelParent.activeSelf == true) {
				
					menubuttonsscript.SetUpForArcadeLevelSelectP ();
					
					arcadeLevelPanelParent.SetActive (false);
					arcardelevelpanelparentp.SetActive (true);
					menubuttonsscript.levelPanels [menubuttonsscript.onLevelPanel - 1].SetActive (true);
				}
				if (tutcomplete.activeSelf == true) {
				
					tutcomplete.SetActive (false);
					tutcompletep.SetActive (true);
				}
				if (arcadegameover.activeSelf == true) {
				
					arcadegameover.SetActive (false);
					arcadegameoverp.SetActive (true);
				}
				if (CharSelectLand.activeSelf == true) {
				
					CharSelectLand.SetActive (false);
					CharSelectPort.SetActive (true);
				}
				if (leaderboard.activeSelf == true) {
				
					leaderboard.SetActive (false);
					leaderboardp.SetActive (true);
				}
				if (healthbargrouplandscape.activeSelf == true) {
				
					healthbargroupportrait.SetActive (true);
					healthbargrouplandscape.SetActive (false);
				}
				if (crashpanelL.activeSelf == true) {
				
					crashpanelP.SetActive (true);
					crashpanelL.SetActive (false);
				}
			}
		}
	}
}

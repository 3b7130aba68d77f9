using UnityEngine;

/// <summary>
/// Ragdoll pose driver keyed to Space. Every pose method is empty, so a press only advances step
/// and logs; the joint and limb fields are not read here.
/// </summary>
public class Jump1 : MonoBehaviour {

	public ConfigurableJoint NeckChest;
	public ConfigurableJoint midBody;
	public ConfigurableJoint lowerBody;
	public ConfigurableJoint backFoot;
	public ConfigurableJoint frontFoot;
	public ConfigurableJoint backCalf;
	public ConfigurableJoint frontCalf;
	public ConfigurableJoint backFemur;
	public ConfigurableJoint frontFemur;
	public ConfigurableJoint backHand;
	public ConfigurableJoint frontHand;
	public ConfigurableJoint backForearm;
	public ConfigurableJoint frontForearm;
	public ConfigurableJoint backUpperarm;
	public ConfigurableJoint frontUpperarm;
	public ConfigurableJoint head;
	private int step;
	public GameObject limb1;
	public GameObject limb2;

	void Start () {

	}

	void FixedUpdate () {
		// GetKeyDown polled in FixedUpdate can miss a press when no physics step falls in that
		// frame, or see it twice when several steps run in one frame.
		if (Input.GetKeyDown(KeyCode.Space)) {
			step++;
			Debug.Log("key");
			Stand();
		}
	}

	void Crouch() {

	}

	void Jump2() {

	}

	void Tuck() {

	}

	void ReadyToLand() {

	}

	void Stand() {

	}
}

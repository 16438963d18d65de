using UnityEngine;

/// <summary>
/// RPC handlers that repeat an NPC's death or respawn on the other clients through its PhotonView.
/// </summary>
public class NetworkAiRPC : MonoBehaviour {
	/**
	 * 
	 * PHOTON NETWORKING
	 * 
	 * myView
	 * 
	 * @access private
	 * @var PhotonView
	 */
	private PhotonView myView;

	// Use this for initialization
	void Start () {
		myView = GetComponent<PhotonView>();
	}

	/**
	 * 
	 * Kill NPC on all opponent clients
	 * 
	 * @access public
	 * @return void
	 */
	[RPC]
	public void KillNPC() {
		itemState myItemState = GetComponent<itemState>();
		// Die also raises OnDead and deactivates the object.
		myItemState.Die();
		Debug.Log("NPCDead");
	}

	/**
	 * 
	 * Respawn NPC on all opponent clients
	 * 
	 * @access public
	 * @return void
	 */
	[RPC]
	public void RespawnNPC() {
		itemState myItemState = GetComponent<itemState>();
		// Reset restores HP and state, then reactivates the object.
		myItemState.Reset();
	}

	/**
	 * 
	 * Ignite NPC on all opponent clients
	 * 
	 * @access public
	 * @return void
	 */
	[RPC]
	public void IgniteNPC() {
		itemState myItemState = GetComponent<itemState>();
		myItemState.burning = true;
	}
}

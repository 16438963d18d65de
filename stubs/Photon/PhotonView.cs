// Stand-in for the Photon networking client's PhotonView (not the library): this process is the
// only client, so an RPC runs here at once.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	/// <summary>Its owner's number × 1000 + n, as AllocateViewID gives them.</summary>
	public int viewID;

	public PhotonPlayer owner
	{
		get
		{
			if (viewID / 1000 == PhotonNetwork.player.ID)
				return PhotonNetwork.player;
			return PhotonNetwork.room == null ? null : PhotonNetwork.room.players.FirstOrDefault(p => p.ID == viewID / 1000);
		}
	}
	public bool isMine { get { return owner == PhotonNetwork.player; } }

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

	/// <summary>Runs the [RPC] method of that name on this object's components.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (Component c in gameObject.components.ToList())
		{
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.IsDefined(typeof(RPC), true))
				m.Invoke(c, parameters);
		}
	}
}

/*
 * Records the riding player and hands itself to Player.MountMount on interact. On dismount it
 * sends OnUnmount upward before clearing the rider.
 */
using UnityEngine;

public class Mount : MonoBehaviour {
	public enum Type {
		Hold, Toggle
	}
	public Type type;

	public Player player {
		get;
		private set;
	}

	public void OnInteract(Player player) {
		this.player = player;
		player.MountMount(this);
	}

	public void Dismount(Player player) {
		SendMessageUpwards("OnUnmount", player, SendMessageOptions.DontRequireReceiver);
		this.player = null;
	}
}

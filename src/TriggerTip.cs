/*
 * Forwards a tap to Tooltip.RewardTip, using this GameObject's name as the key.
 */
using UnityEngine;

public class TriggerTip : MonoBehaviour {

	public void Tap () {
        Tooltip.instance.RewardTip (this.gameObject.name);
    }
	
}

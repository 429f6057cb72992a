/*
 * Forwards a press to the linked Trophy through TrophyCollected.
 */
using UnityEngine;
public class TrophyCollider : MonoBehaviour {

	[SerializeField] Trophy control;
	
	public void Pressed()
	{
		control.TrophyCollected();
	}

}

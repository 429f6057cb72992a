/*
 * Disables a GraphicRaycaster for a given number of unscaled seconds, so UI clicks are ignored
 * even while game time is paused.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.UI;



public class BlockRaycaster : MonoBehaviour

{

	private float time;



	public GraphicRaycaster raycaster;



	public void Block(float t)

	{
		time = t;
		StartCoroutine("BlockCoroutine");
	}



	private IEnumerator BlockCoroutine()

	{
		raycaster.enabled = false;
		yield return new WaitForSecondsRealtime(time);
		raycaster.enabled = true;
	}
}

/*
 * Shows blueprint pop-ups one at a time. AddBlueprint queues a name and icon, and PlayAnim spawns
 * the next queued pop-up under the GUI root. PlayAnim then holds a 1.5-second block and starts
 * itself again until the queue is empty.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class BlueprintAnimationContainer : MonoBehaviour

{

	private class BlueprintInfo

	{

		public string name;



		public Sprite icon;

	}



	public GameObject blueprintPrefab;



	private Queue<BlueprintInfo> queue;



	private bool animBlock;



	private void Start()

	{
		queue = new Queue<BlueprintInfo>();
		animBlock = false;
	}



	public void AddBlueprint(string carName, Sprite sprite)

	{
		BlueprintInfo blueprintInfo = new BlueprintInfo();
		blueprintInfo.name = carName;
		blueprintInfo.icon = sprite;
		queue.Enqueue(blueprintInfo);
		// While blocked, a waiting PlayAnim picks up the new entry, so no new chain is started.
		if (!animBlock)

		{
			StartCoroutine(PlayAnim());
		}
	}



	private IEnumerator PlayAnim()

	{
		yield return null;
		while (animBlock)

		{
			yield return null;
		}
		if (queue.Count > 0)

		{
			// Starting the block first makes any other waiting PlayAnim hold off for 1.5 seconds.
			StartCoroutine("AnimBlock");
			BlueprintInfo blueprintInfo = queue.Dequeue();
			GameObject blueprintObject = UnityEngine.Object.Instantiate(blueprintPrefab, GUIController.instance.gameObject.transform);
			blueprintObject.transform.localPosition = Vector3.zero;
			blueprintObject.transform.localScale = Vector3.one;
			BlueprintAnimationController animationController = blueprintObject.GetComponent<BlueprintAnimationController>();
			animationController.Set(blueprintInfo.name, blueprintInfo.icon, false);
			animationController.Play(true);
			StartCoroutine(PlayAnim());
		}
	}



	private IEnumerator AnimBlock()

	{
		animBlock = true;
		yield return new WaitForSeconds(1.5f);
		animBlock = false;
	}
}

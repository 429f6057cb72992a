using UnityEngine;

/// <summary>
/// The opponents on the map; the first one is fought. It starts with the saved current opponent.
/// </summary>
public class OpponentsController : MonoBehaviour
{
	public static OpponentsController Instance;

	public OpponentController[] opponents;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		opponents[0].SetOpponent(StagesManager.LoadCurrentOpponent() ?? StagesManager.GetLastDefeatedOpponent());
		if (MapController.instance)
			MapController.instance.SetOpponent(opponents[0]);
	}
}

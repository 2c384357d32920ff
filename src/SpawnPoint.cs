/*
 * Runs in the editor too, tinting the child mesh every frame: green for player one, red for player
 * two.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPoint : MonoBehaviour
{
	public enum PlayerIndex
	{
		One,
		Two
	}

	public PlayerIndex player;

	private void Start()
	{

	}

	private void Update()
	{
		GetComponentInChildren<MeshRenderer>().material.color = player == PlayerIndex.One ? Color.green : Color.red;
	}
}

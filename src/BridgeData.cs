/*
 * Holds server exchange data: player, replays, three rating lists, replay path, save with hash,
 * donor ids.
 */
using UnityEngine;

public class BridgeData
{
	public Player player;
	public Replay[] replays;
	public Rating[] rating;
	public Rating[] rating_surv;
	public Rating[] rating_halloween;
	public string replay_path;

	public string save;
	public string hash;
	
	// массив донаторов
	public int[] donate;
}

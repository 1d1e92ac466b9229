/*
 * Holds one replay line's text fields, its selection marker and the Replay it shows;
 * FillReplayPanel fills it and SelectReplay reads it.
 */
using UnityEngine;
using JsonFx.Json;

public class ReplayGUI : MonoBehaviour
{
	public TextMesh r_pos_name;
	public TextMesh r_time;
	public TextMesh r_points;
	public GameObject r_selected;
	public Replay current_replay;
}

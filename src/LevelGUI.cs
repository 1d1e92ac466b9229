/*
 * Inspector-editable pairs: a task slot's icon and label, and a level task's type with the target
 * count that stored progress is checked against.
 */
#pragma warning disable 168
#pragma warning disable 219
using UnityEngine;
using System;

[System.Serializable]
public class LevelTaskGUI
{
	public Renderer icon;
	public TextMesh text;
}

[System.Serializable]
public class LevelTasks
{
	public TaskType type;
	public int count;
}

/*
 * Holds a title, help text, message type and lock flag, and a context-menu item clears the lock.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked;

	public string Title;
	public	string HelpText;
	public int MsgType;

	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}

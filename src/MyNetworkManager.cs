/*
 * Subclasses Unity's NetworkManager without adding or overriding members.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyNetworkManager : NetworkManager {
}

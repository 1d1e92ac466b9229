using UnityEngine;

/// <summary>
/// A tab of the rating window; id is the tab's number (RatingController.ChangeTab).
/// </summary>
public class TabItem : MonoBehaviour
{
	public int id;
}

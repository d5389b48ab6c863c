/*
 * Shows one map card spanning three consecutive story levels, removing one of its three covers for
 * each of those levels the stored story progress has reached; Start finds the covers under "Mask"
 * and sets them once.
 */
using UnityEngine;

public class MapItemController : MonoBehaviour
{
	
	public int thisLevel;

	public bool isCurrentProgress;
	public GameObject cover1;
	public GameObject cover2;
	public GameObject cover3;
	// Use this for initialization
	void Start ()
	{
		cover1 = transform.Find ("Mask/cover1").gameObject;
		cover2 = transform.Find ("Mask/cover2").gameObject;
		cover3 = transform.Find ("Mask/cover3").gameObject;

		setCardState ();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void setCardState ()
	{
		// Progress relative to this card: story level 7 on card 2 gives 7 - 6 = 1, so only cover1
		// is removed; 3 or more removes all.
		int storyLevel = SSGameManager.instance.getStoryLevel () - (thisLevel * 3);

		if (storyLevel < 1) {
			cover1.SetActive (true);
			cover2.SetActive (true);
			cover3.SetActive (true);
		} else
			if (storyLevel == 1) {
			cover1.SetActive (false);
			cover2.SetActive (true);
			cover3.SetActive (true);
		} else
			if (storyLevel == 2) {
			cover1.SetActive (false);
			cover2.SetActive (false);
			cover3.SetActive (true);
		} else
			if (storyLevel > 2) {
			cover1.SetActive (false);
			cover2.SetActive (false);
			cover3.SetActive (false);
		}
	}
}

/*
 * On each enable, picks a random translated hint, sets it through Main.SetText and stretches the
 * background to fit.
 */
using UnityEngine;

public class HintsInLoading : MonoBehaviour {
	public TextMesh label;
	public Transform bg_container;
	int hint_count = 13;
	void OnEnable () {
		if(Translate.I!=null && label!=null){
			// Random.Range excludes its upper bound for ints, hence the +1, covering HINT_1 to
			// HINT_13.
			string s = "HINT_"+Random.Range(1, hint_count+1);
			int hint_str_count = Main.SetText(label, Translate.I.DoTranslate(s), 10);
			if(bg_container!=null){
				Vector3 new_scale = bg_container.localScale;
				// A returned count of 3 gives height 14.
				new_scale.y = 6+(hint_str_count-1)*4;
				bg_container.localScale = new_scale;				
			}
		}
	}
	
}

/*
 * Fills a TextMesh with the translated text for its key, set directly or through Main.SetText with
 * a size limit, then re-centers it if a centering script is set. Awake registers each instance in
 * Translate.global_text_meshes so the text can be translated again later.
 */
using UnityEngine;

public class TranslateTextMesh : MonoBehaviour {

	public string translate_key;
	public bool is_wrap;
	public float max_size_text;
	public TextCentering script_centering;
	private TextMesh tm;

	void Awake () {
		tm = GetComponent<TextMesh>();

		// The Contains check keeps the same component from being registered twice.
		if (!Translate.global_text_meshes.Contains (this)) {
			Translate.global_text_meshes.Add (this);
        }

    }

	void OnEnable () {

		if (tm != null && Translate.I != null) {
			TranslateTM();
			// With no size limit nothing more is needed, so the component turns itself off after
			// translating.
			if (max_size_text == 0) {
				this.enabled = false;
			}
		}

	}

	[ContextMenu("TranslateTM")]
	public void TranslateTM () {
		if (tm != null) {
			string final_text;
			if (!is_wrap)
				final_text = Translate.I.DoTranslate(translate_key);
			else
				final_text = Translate.I.DoTranslateWrap(translate_key);

			if (max_size_text == 0) {
				tm.text = final_text;
			} else {
				Main.SetText (tm, final_text, max_size_text);
				
			}

			if (script_centering != null)
				script_centering.Centering();
		}
	}

	[ContextMenu("DebugBounds")]
	public void DebugBounds () {
		
		tm = GetComponent<TextMesh>();
		
		if (tm != null) {
			

			Renderer textRenderer = tm.GetComponent<Renderer>();
			if (textRenderer != null) {
				var bounds = textRenderer.bounds.size;
				Debug.Log ("Bounds_size_x: " + bounds.x);
			}
			
		}
	}


}

/*
 * Captures and shares screenshots. In the garage it reads the finished screen into a texture. In a
 * race it renders once through a temporary camera into a reused RenderTexture. Share then reads
 * that image, downsizes it for social targets, and saves or posts it. The preview methods swap
 * textures and run one animation coroutine, held in co_animate so later calls can stop it.
 */
using UnityEngine;
using System.Collections;

public class Screenshoter : MonoBehaviour {
	
	public static Screenshoter I;
	
	private RenderTexture	renderTexture;
	public GameObject		renderCamera_prefab;
	public Camera			renderCamera;
	public Renderer			complete_screenshot_renderer;
	private Vector3			complete_last_pos;
	
	public static bool		is_already_screenshoted_in_race = false;
	
	public Texture2D		garage_screenshot_final;
	
	public GameObject		screenshot_preview_block;
	public Renderer			screenshot_renderer;
	private float			additional_delay_animation = 0.7f;
	
	public GameObject		take_photo_back;
	public GameObject		take_photo_butt;
	public GameObject		zd_logo;
	
	public static string	social_text = "Zombie Derby 2";
	
	
	private void Awake () {
		// The last instance to wake becomes the static instance used by other code.
		I = this;
	}
	
	public void ShowInGarage() {
		zd_logo.SetActive(true);
		screenshot_preview_block.SetActive(false);
		take_photo_back.SetActive(true);
		take_photo_butt.SetActive(true);
		Menu.I.w_take_photo.Show(false);
	}
	
	public void ShowInCompleteSmallPreview() {
		// Resets the flag set by a race capture; the small preview then shows that render texture
		// after the delay.
		is_already_screenshoted_in_race = false;
		PreviewScaler(complete_screenshot_renderer, 1.7f, renderTexture);
		co_animate = AnimateElementScale(complete_screenshot_renderer.transform, 1.5f, null, additional_delay_animation);
		StartCoroutine(co_animate);
	}
	
	public void ShowInCompleteBigPreview() {
		if (Menu.I.complete_main_block.activeSelf) {
			Menu.I.complete_main_block.SetActive(false);
			// Saves the small preview's position so HideInComplete can restore it after centering.
			complete_last_pos = complete_screenshot_renderer.transform.localPosition;
			Vector3 lpos = complete_last_pos;
			lpos.y = 0.0f;
			lpos.x = 0.0f;
			complete_screenshot_renderer.transform.localPosition = lpos;
			
			PreviewScaler(complete_screenshot_renderer, 3.978f);
			// Stops the small preview's delayed animation first; the new one turns on
			// complete_screenshot_block when it finishes.
			StopCoroutine(co_animate);
			co_animate = AnimateElementScale(complete_screenshot_renderer.transform, 1.5f, Menu.I.complete_screenshot_block, 0.0f);
			StartCoroutine(co_animate);
		}
	}
	
	public void HideInComplete() {
		Menu.I.complete_screenshot_block.SetActive(false);
		Menu.I.complete_main_block.SetActive(true);
		complete_screenshot_renderer.transform.localPosition = complete_last_pos;
		
		PreviewScaler(complete_screenshot_renderer, 2.21f);
	}
	
	/// <summary>
	/// Swaps the material texture only when one is passed; calls without a texture keep the current
	/// one.
	/// </summary>
	private void PreviewScaler(Renderer _ren, float _start_y, Texture _texture = null) {
		if (_texture != null) {
			_ren.material.mainTexture = _texture;
		}
	}
	
	public IEnumerator Create() {
		// Both social controllers are allowed to post again, since a new image replaces the old
		// one.
		FacebookController.is_already_screen_posting_or_posted = false;
		TwitterController.is_already_screen_posting_or_posted  = false;
		
		//IF GARAGE
		if (Menu.is_garage) {
			zd_logo.SetActive(true);
			take_photo_back.SetActive(false);
			take_photo_butt.SetActive(false);
		}
		else {
			complete_screenshot_renderer.gameObject.SetActive(false);
		}
		
		// Reading pixels after this wait captures the finished frame, without the logo and buttons
		// toggled above.
		yield return new WaitForEndOfFrame();
		
		//IF GARAGE
		if (Menu.is_garage) {
			int width 	= Screen.width;
			int height 	= Screen.height;
			
			// Sized to the current screen; each capture allocates a new texture.
			garage_screenshot_final 			= new Texture2D (width, height, TextureFormat.RGB24, false);
			garage_screenshot_final.ReadPixels 	(new Rect(0, 0, width, height), 0, 0);
			garage_screenshot_final.Apply 		();
			
			take_photo_back.SetActive(true);
			
			yield return new WaitForSeconds(0.5f);
			
			SoundScript.PlaySound(SoundScript.Photo);
			PreviewScaler(screenshot_renderer, 4.8f, garage_screenshot_final);
			screenshot_preview_block.SetActive(true);
			zd_logo.SetActive(false);
			
			// Speed 1.0 makes the loop in AnimateElementScale last about one second before it
			// ends.
			co_animate = AnimateElementScale(screenshot_renderer.transform, 1.0f);
			StartCoroutine(co_animate);
		}
		//IF RACE
		else if (CarController.I != null) {
			Ray mainRay;
			 
			//CREATE RENDER TEXTURE
			GameObject cam_to_render = Instantiate(renderCamera_prefab, CarController.I.camtrans.position, renderCamera_prefab.transform.rotation);
			renderCamera = cam_to_render.GetComponent<Camera>();
			
			foreach (Transform trans in cam_to_render.transform) {
				if (trans.name == "main_logo") {
					mainRay = renderCamera.ViewportPointToRay(new Vector2(0.0f, 1.0f));
					// Puts the child named main_logo five units along the top-left viewport ray,
					// nudged down and back.
					trans.position = ( mainRay.origin + mainRay.direction * 5.0f ) + new Vector3(0.0f, -0.7f, 0.5f);
				}
			}
			
			if (renderTexture == null) {
				// Created once at the screen size of the first race capture and reused after that.
				renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
			}
			
			// A single manual Render fills the texture, then the camera is deactivated and removed.
			renderCamera.targetTexture = renderTexture;
			renderCamera.Render();
			
			cam_to_render.SetActive(false);
			Destroy(cam_to_render);
			
			is_already_screenshoted_in_race = true;
		}
	}
	
	public IEnumerator Share(ShareType share_type) {
		Texture2D tex_final = null;
		
		if (Menu.is_garage) {
			tex_final = garage_screenshot_final;
			// Random.Range with ints excludes the max, so keys 1 to 3 are picked.
			if (share_type != ShareType.to_device_devaice && Translate.I != null) {
				social_text = Translate.I.DoTranslate( "SCREEN_GARAGE_" + Random.Range(1, 4) );
			}
		}
		else {
			if (renderTexture != null) {
				Texture2D photo_tex 		= new Texture2D (renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
				// ReadPixels reads from the active RenderTexture, so it is set here and reset to
				// null afterwards.
				RenderTexture.active 		= renderTexture;
				photo_tex.ReadPixels (new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
				RenderTexture.active 		= null;
				photo_tex.Apply 			();
				
				tex_final = photo_tex;

				if (share_type != ShareType.to_device_devaice && Translate.I != null) {
					// Picks keys 1 to 5.
					social_text = Translate.I.DoTranslate( "SCREEN_GAMEPLAY_" + Random.Range(1, 6) );
				}
			}
		}
		
		if (tex_final != null) {
			
			if (share_type != ShareType.to_device_devaice) {
				int max_size = 1280;
				// For 1920 by 1080, aspect is about 1.78, so TextureScale.Bilinear gets 1280 and
				// 720; device saves keep full size.
				if (tex_final != null && tex_final.width > max_size) {
					float aspect_ratio 	= tex_final.width / (float) tex_final.height;
					TextureScale.Bilinear	(tex_final, max_size, (int) (max_size / aspect_ratio));
				}
			}
			
			switch (share_type) {
				// Device and disk shares both save to the gallery.
				case ShareType.to_device_devaice:
				case ShareType.to_disk:
					ScreenshotManager.SaveImageMy(tex_final, "Zombie Derby 2", "ZD2", "jpg");
					break;
					
				case ShareType.to_facebook:
					if (Menu.I.facebook_controller != null) {
						Menu.I.facebook_controller.PostScreenShot(tex_final);
					}
					break;
					
				case ShareType.to_twitter:
					if (Menu.I.twitter_controller != null) {
						Menu.I.twitter_controller.PostScreenShot(tex_final);
					}
					break;
			}
		}
		else {
			Main.DebugLogError("Screenshoter - texture is NULL.");
		}
		
		yield return null;
	}
	
	public void ScreenshotSaved(ShareType share_type, string path = null) {
		//IF RACE
		if (CarController.I != null) {
			Main.allow_to_show_hint_on_gameover = true;
			CarController.I.ShowHint(Translate.I.DoTranslate("SCREENSHOT_SAVED"), HintType.big, false, false);
			Main.AnalyticsScreenshotPosted(share_type);
		}
	}
	
	public IEnumerator AnimateElementScale(Transform animate_trans, float speed, GameObject go_for_activate = null, float _delay = 0.0f) {
		//DELAY ONLY FOR COMPLETE-SCREEN, - START
		if (_delay > 0.0f) {
			yield return new WaitForSeconds (_delay);
			
			SoundScript.PlaySound( SoundScript.Photo );
			complete_screenshot_renderer.gameObject.SetActive(true);
		}
		
		float t = 0.0f;
		Vector3 start_scale = animate_trans.localScale;
		
		// Ends after about 1/speed seconds, so speed 1.5 runs about 0.67 seconds.
		while (t < 1.0f) {
			float scale_y = Mathf.Lerp(animate_trans.localScale.y, start_scale.y * 1.3f, Time.deltaTime * 7.0f);
			yield return null;
			t += Time.deltaTime * speed;
		}
		
		// Runs only if the loop finished; StopCoroutine skips it.
		if (go_for_activate != null) {
			go_for_activate.SetActive(true);
		}
	}
	
	//IS USING IN MENU.CS
	public void StopAnimateElement() {
		is_already_screenshoted_in_race = false;
		if (co_animate != null) {
			StopCoroutine(co_animate);
		}
	}
	
	/// <summary>
	/// Holds the running animation so StopCoroutine gets the same enumerator.
	/// </summary>
	public System.Collections.IEnumerator co_animate;
	
	
}

/*
 * Runs a timed rocket launch cutscene. Start prepares the cameras, dust and zombies, and Update
 * advances a single timer that hands the view from camera 1 to camera 2 to camera 3, shakes camera
 * 2 once the engines fire, kills the listed zombies and lifts the rocket. With time_delay at 3.5,
 * the small dust starts after 5.5 s, the fire after 8.5 s, and the zombie kills and lift-off after
 * 8.8 s.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SpaceRocket : MonoBehaviour
{
    Transform trans;

    public GameObject WFXMR_GazFireBig;
    public GameObject CFXM3_SmokeColumn_White;

    public GameObject small_dust;
    public GameObject big_dust;
    Transform big_dust_trans;
    ParticleSystem big_dust_particle;
    ParticleSystem.EmissionModule big_dust_particle_emission;

    public GameObject Start_Fire;
    bool is_start_fire;

    bool is_kill_zombies;
    public GameObject[] zombies;

    public Transform winter_snow;

    public Camera camera_1;
    Transform camera_1_trans;
    public Camera camera_2;
    Transform camera_2_trans;
    public Camera camera_3;
    Transform camera_3_trans;

    public GameObject background_skybox;

    /// <summary>
    /// Pushes the launch events later; the camera switches at 4.5 s and 10.5 s do not use it.
    /// </summary>
    float time_delay = 3.5f;

    void Start() 
    {
	    trans = transform;

	    background_skybox.SetActive(true);
	    if (winter_snow != null)
            winter_snow.parent = null;

	    camera_1.enabled = true;
	    camera_1_trans = camera_1.transform;
	    camera_2_trans = camera_2.transform;
	    camera_3_trans = camera_3.transform;

	    big_dust_trans = big_dust.transform;
	    big_dust_particle = big_dust.GetComponent<ParticleSystem>();
	    big_dust_particle_emission = big_dust_particle.emission;

	    // Only the listed quality levels change the dust emission rate; any other level keeps the
	    // particle system's own setting.
	    switch (Main.GraphicsQuality)
	    {
	        case GFX.LOW:
	            big_dust_particle_emission.rate = 10f;
                break;
            case GFX.HIGH:
                big_dust_particle_emission.rate = 15f;
                break;
            case GFX.ULTRA:
                big_dust_particle_emission.rate = 30f;
                break;
        }

        // Shake offsets are applied around this saved local position.
        originalPos = camera_2_trans.localPosition;

        foreach (GameObject z in zombies)
        {
            z.SetActive(true);
        }
    }


    void Update() 
    {
	    if (camera_1.enabled)
	    {
		    Vector3 cam_1_pos = camera_1_trans.position;
		    // Lerping by a fraction of deltaTime each frame eases the camera toward height 19 and
		    // pitch 15 degrees, with no fixed arrival time.
		    cam_1_pos.y = Mathf.Lerp(camera_1_trans.position.y, 19f, Time.deltaTime / 3f);
		    camera_1_trans.position = cam_1_pos;
		    camera_1_trans.rotation = Quaternion.Euler(Mathf.Lerp(camera_1_trans.rotation.eulerAngles.x, 15f, Time.deltaTime / 3f), 0f, 0f);
	    }

	    if (timer > 4.5f)
	    {
		    if (camera_1.enabled && !camera_2.enabled)
		    {
			    camera_1.enabled = false;
			    camera_2.enabled = true;
		    }
	    }

	    if (is_start_fire && camera_2.enabled)
	    {
		    // shake starts at 4 and falls by deltaTime * decreaseFactor each frame. Until it
		    // reaches 0, camera 2 jitters within a 0.2 radius; after that it returns to its saved
		    // position.
		    if (shake > 0)
		    {
			    camera_2_trans.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			    shake -= Time.deltaTime * decreaseFactor;
		    }
		    else
		    {
			    shake = 0f;
			    camera_2_trans.localPosition = originalPos;
		    }
	    }

	    if (timer > 10.5f && !camera_3.enabled)
	    {
		    camera_2.enabled = false;
		    camera_3.enabled = true;
	    }

	    if (camera_3.enabled)
	    {
		    Vector3 cam_3_pos = camera_3_trans.position;
		    cam_3_pos.y = Mathf.Lerp(camera_3_trans.position.y, 75f, Time.deltaTime / 3f);
		    camera_3_trans.position = cam_3_pos;

		    // The big dust cloud climbs at 3 units per second until it passes height 35, and it
		    // stops emitting after 22 s.
		    if (big_dust_trans.position.y < 35f)
                big_dust_trans.Translate(Vector3.up * Time.deltaTime * 3f, Space.World);

		    if(timer > 22f && big_dust_particle_emission.enabled)
                big_dust_particle_emission.enabled = false;
	    }

	    if (timer > 2f + time_delay && !small_dust.activeSelf)
            small_dust.SetActive(true);

	    if (!is_start_fire && timer > 5.0f + time_delay)
	    {
		    is_start_fire = true;
		    WFXMR_GazFireBig.SetActive(true);
		    Start_Fire.SetActive(true);
		    big_dust.SetActive(true);
	    }

	    if (!is_kill_zombies && timer > 5.3f + time_delay)
	    {
		    is_kill_zombies = true;

		    foreach (GameObject o in zombies)
		    {
			    if (CarController.I != null)
                    CarController.I.KillZombie(DamageType.DynamicObject, o);
		    }
	    }

	    if(timer > 5.3f + time_delay)
            trans.Translate(Vector3.up * Time.deltaTime * (5f + timer / 4f), Space.World);

        // The timer advances after all the checks, so each frame tests the total from before that
        // frame.
        timer += Time.deltaTime;
    }

    private float timer = 0f;
    private float shake = 4f;
    private float shakeAmount = 0.2f;
    public float decreaseFactor = 1f;
    Vector3 originalPos;
}

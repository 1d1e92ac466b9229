/*
 * Builds one AudioSource on this object for every configured clip in Awake and publishes each
 * through a static field, so any code can play effects, music and voice lines without a reference
 * to this component. Static helpers play only when Main's sound or music switch is on. PlayMusic
 * can pick a random menu or race track and unload the clips not in use, PlayVoice keeps voice
 * lines from overlapping through a shared end time, and PlayZombieRandom tries not to repeat a
 * roar within two seconds. Each Awake reassigns the statics, so they point at the most recently
 * awakened instance.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class SoundScript : MonoBehaviour
{
    public AudioClip[] ZombieRoarClips;
    /// <summary>
    /// One source per ZombieRoarClips entry, in the same order.
    /// </summary>
    public static AudioSource[] ZombieRoar;

    public AudioClip ZombieBloodSfxClip;
    public static AudioSource ZombieBloodSfx;
    
    public AudioClip WoodBoxClip;
    public static AudioSource WoodBox;
    
    public AudioClip WoodCrackClip;
    public static AudioSource WoodCrack;
        
    public AudioClip ExplosionClip;
    public static AudioSource Explosion;
    
    public AudioClip GunClip;
    public static AudioSource Gun;
    
    public AudioClip GunFireClip;
    public static AudioSource GunFire;
    
    public AudioClip GunElectroClip;
    public static AudioSource GunElectro;

    public AudioClip ButtonClip;
    public static AudioSource Button;

    public AudioClip GOClip;
    public static AudioSource GO;

    public AudioClip BuyClip;
    public static AudioSource Buy;

    public AudioClip BirdClip;
    public static AudioSource Bird;

    public AudioClip SignCrushClip;
    public static AudioSource SignCrush;

    public AudioClip BeepClip;
    public static AudioSource Beep;
        
    public AudioClip PhotoClip;
    public static AudioSource Photo;
    
    public AudioClip WaterSplashClip;
    public static AudioSource WaterSplash;
    
    public AudioClip IceCrystalClip;
    public static AudioSource IceCrystal;
    
    public AudioClip SnowManClip;
    public static AudioSource SnowMan;

    public AudioClip Nitro1Clip;
    public static AudioSource Nitro1;
    /// <summary>
    /// Copied in Awake from Nitro1's starting volume of 0.55; Nitro2Volume likewise takes 0.7.
    /// </summary>
    public static float Nitro1Volume = 1;
    public AudioClip Nitro2Clip;
    public static AudioSource Nitro2;
    public static float Nitro2Volume = 1;

    public AudioClip ForestShipClip;
    public static AudioSource ForestShip;

    public AudioClip FinalSceneClip;
    public static AudioSource FinalScene;
    
    public AudioClip MenuMusicClip_1;
    public AudioClip MenuMusicClip_2;
    public static AudioSource MenuMusic;
    /// <summary>
    /// Menu music always has exactly two sources; MenuMusic points at whichever one is current.
    /// </summary>
    public static AudioSource[] MenuMusicArray;

    public AudioClip[] RaceMusicClip;
    public static AudioSource RaceMusic;
    public static AudioSource[] RaceMusicArray;

    [Header("Voice")]
    [Space(10)]

    public static float last_voice_played = 0;

    public AudioClip FlipVoiceClip;
    public static AudioSource FlipVoice;

    public AudioClip Crush1VoiceClip;
    public static AudioSource Crush1Voice;

    public AudioClip Crush2VoiceClip;
    public static AudioSource Crush2Voice;

    public AudioClip TooSlowVoiceClip;
    public static AudioSource TooSlowVoice;

    public AudioClip BirdVoiceClip;
    public static AudioSource BirdVoice;

    public AudioClip ComboVoiceClip;
    public static AudioSource ComboVoice;

    public AudioClip SplatterBonusVoiceClip;
    public static AudioSource SplatterBonusVoice;

    public AudioClip ExtraStyleVoiceClip;
    public static AudioSource ExtraStyleVoice;

    public AudioClip CheckpointVoiceClip;
    public static AudioSource CheckpointVoice;

    void Awake()
    {
        ZombieRoar = new AudioSource[ZombieRoarClips.Length];
        for(int i = 0; i < ZombieRoar.Length; i++)
        {
            CreateNewAudio(ref ZombieRoar[i], ZombieRoarClips[i], 1f, false, false);
        }

        //ZombieBloodSfx
        CreateNewAudio(ref ZombieBloodSfx, ZombieBloodSfxClip, 1f, false, false);

        CreateNewAudio(ref WoodBox, WoodBoxClip, 1f, false, false);

        CreateNewAudio(ref WoodCrack, WoodCrackClip, 1f, false, false);

        CreateNewAudio(ref Explosion, ExplosionClip, 1f, false, false);

        CreateNewAudio(ref Gun, GunClip, 1f, false, false);

        CreateNewAudio(ref GunFire, GunFireClip, 1f, false, false);

        CreateNewAudio(ref GunElectro, GunElectroClip, 1f, false, false);

        CreateNewAudio(ref Button, ButtonClip, 1f, false, false);

        CreateNewAudio(ref GO, GOClip, 1f, false, false);

        CreateNewAudio(ref Buy, BuyClip, 1f, false, false);

        CreateNewAudio(ref Bird, BirdClip, 1f, false, false);

        CreateNewAudio(ref SignCrush, SignCrushClip, 0.3f, false, false);

        CreateNewAudio(ref Beep, BeepClip, 1f, false, false);

        CreateNewAudio(ref Photo, PhotoClip, 1f, false, false);

        CreateNewAudio(ref WaterSplash, WaterSplashClip, 1f, false, false);

        CreateNewAudio(ref IceCrystal, IceCrystalClip, 1f, false, false);

        CreateNewAudio(ref SnowMan, SnowManClip, 1f, false, false);

        // The nitro sources loop, unlike the other effects.
        CreateNewAudio(ref Nitro1, Nitro1Clip, 0.55f, false, true);

        CreateNewAudio(ref Nitro2, Nitro2Clip, 0.7f, false, true);

        Nitro1Volume = Nitro1.volume;
        Nitro2Volume = Nitro2.volume;

        CreateNewAudio(ref ForestShip, ForestShipClip, 1f, false, false);

        CreateNewAudio(ref FinalScene, FinalSceneClip, 1f, false, false);

        // The first menu track is the default MenuMusic until PlayMusic picks one at random.
        int length_mm = 2;
        MenuMusicArray = new AudioSource[length_mm];
        for(int i = 0; i < length_mm; i++)
        {
            CreateNewAudio(ref MenuMusicArray[i], (i == 0 ? MenuMusicClip_1 : MenuMusicClip_2), 0.8f, false, true);
            if(i == 0)
                MenuMusic = MenuMusicArray[i];
        }

        // One race source per clip. RaceMusic defaults to the first and stays unassigned if
        // RaceMusicClip is empty.
        RaceMusicArray = new AudioSource[RaceMusicClip.Length];
        for(int i = 0; i < RaceMusicClip.Length; i++)
        {
            CreateNewAudio(ref RaceMusicArray[i], RaceMusicClip[i], 0.8f, false, true);
            if(i == 0)
                RaceMusic = RaceMusicArray[i];
        }

        CreateNewVoice(ref FlipVoice, FlipVoiceClip, 1f);
        CreateNewVoice(ref Crush1Voice, Crush1VoiceClip, 1f);
        CreateNewVoice(ref Crush2Voice, Crush2VoiceClip, 1f);
        CreateNewVoice(ref TooSlowVoice, TooSlowVoiceClip, 1f);
        CreateNewVoice(ref BirdVoice, BirdVoiceClip, 1f);
        CreateNewVoice(ref ComboVoice, ComboVoiceClip, 1f);
        CreateNewVoice(ref SplatterBonusVoice, SplatterBonusVoiceClip, 1f);
        CreateNewVoice(ref ExtraStyleVoice, ExtraStyleVoiceClip, 1f);
        CreateNewVoice(ref CheckpointVoice, CheckpointVoiceClip, 1f);
    }

    /// <summary>
    /// Always adds a new AudioSource and writes it back through ref, so the field or array slot is
    /// replaced on every call.
    /// </summary>
    public void CreateNewAudio(ref AudioSource source, AudioClip clip, float default_volume, bool auto_play, bool loop)
    {
        source = gameObject.AddComponent<AudioSource>();
        source.loop = loop;
        source.volume = default_volume;
        source.playOnAwake = auto_play;
        source.clip = clip;
    }

    /// <summary>
    /// Unlike CreateNewAudio, this reuses the source already held in the field when it is non-null.
    /// A destroyed component compares equal to null in Unity, so a new one is added once the old
    /// object is gone.
    /// </summary>
    public void CreateNewVoice(ref AudioSource source, AudioClip clip, float default_volume)
    {
        if(source == null)
            source = gameObject.AddComponent<AudioSource>();

        source.loop = false;
        source.volume = default_volume;
        source.playOnAwake = false;
        source.clip = clip;
    }

    /// <summary>
    /// Plays from the start only when sound is on; a null source is ignored.
    /// </summary>
    public static void PlaySound(AudioSource source)
    {
        if (Main.isSound && source != null)
            source.Play();
    }

    /// <summary>
    /// Without with_random, or for any source other than the current MenuMusic or RaceMusic, this
    /// simply plays the given source when music is on.
    /// </summary>
    public static void PlayMusic(AudioSource source, bool with_random = false)
    {
        if (Main.isMusic && source != null)
        {
            // после каждого побега или рестарта выбирается новая мелодия
            if(source == MenuMusic && with_random)
            {
                // The chosen menu track becomes MenuMusic and is the one played. The other menu
                // track and every race track have their audio data unloaded.
                System.Random rnd = new System.Random();
                int track_index = rnd.Next(MenuMusicArray.Length);
                MenuMusic = source = MenuMusicArray[track_index];
                for(int i = 0; i < MenuMusicArray.Length; i++)
                    if(i != track_index)
                        MenuMusicArray[i].clip.UnloadAudioData();

                for(int i = 0; i < RaceMusicArray.Length; i++)
                    RaceMusicArray[i].clip.UnloadAudioData();
            }
            else if(source == RaceMusic && with_random)
            {
                // This mirrors the menu branch: the passed source's volume is reset to 0.8, a
                // random race track becomes RaceMusic, and all menu tracks plus the other race
                // tracks are unloaded.
                source.volume = 0.8f;
                System.Random rnd = new System.Random();
                int track_index = rnd.Next(RaceMusicArray.Length);
                RaceMusic = source = RaceMusicArray[track_index];
                for(int i = 0; i < MenuMusicArray.Length; i++)
                    MenuMusicArray[i].clip.UnloadAudioData();

                for(int i = 0; i < RaceMusicArray.Length; i++)
                    if(i != track_index)
                        RaceMusicArray[i].clip.UnloadAudioData();
            }

            source.Play();
        }
    }

    /// <summary>
    /// Returns true only if the voice started. Starting one sets last_voice_played to the time it
    /// ends, so a 1.5 s clip started at 10 s blocks other voices until 11.5 s. Nothing plays after
    /// game over.
    /// </summary>
    public static bool PlayVoice(AudioSource source)
    {
        if (Main.isSound && source != null && Time.time > last_voice_played && !CarController.is_gameover)
        {
            source.Play();
            last_voice_played = Time.time + source.clip.length;
            return true;
        }

        return false;
    }

    public static int last_random_roar = 0;
    public static float last_time_roar = 0;
    public static void PlayZombieRandom()
    {
        System.Random rnd = new System.Random();
        // The first pick uses a fresh System.Random; the retries below use UnityEngine.Random.
        int roar_index = rnd.Next(ZombieRoar.Length);

        // условие, чтобы не играл подряд один и тот же сэмпл
        if(roar_index == last_random_roar && last_time_roar > Time.time)
        {
            // Up to five redraws are made; if all of them hit the previous index, the repeat is
            // allowed.
            for(int i = 0; i < 5; i++)
            {
                roar_index = UnityEngine.Random.Range(0, ZombieRoar.Length);
                if(roar_index != last_random_roar)
                {
                    break;
                }
            }
        }

        last_random_roar = roar_index;
        // The anti-repeat window lasts two seconds from this roar.
        last_time_roar = Time.time + 2.0f;

        PlaySound(ZombieRoar[roar_index]);
    }
}

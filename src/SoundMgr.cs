/*
 * Keeps one lasting audio manager across scenes. It stores the sound and music switches in
 * PlayerPrefs as JSON with 1/0 values, and every setter saves at once. Clips load from Resources
 * under GameSound/ and effect clips are cached by name. Effects play through a growing pool of
 * child AudioSources. Music uses a single BGM source whose volume is faded with iTween.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

public class SoundMgr : MonoBehaviour {
    public static SoundMgr ins;
    public AudioSource BGM;
    public List<AudioSource> audioSources = new List<AudioSource>();
    private Dictionary<string, AudioClip> soundList = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Remembers which track was chosen last, even while music is off, so turning music back on
    /// resumes the right one.
    /// </summary>
    private bool isBossBGM = false;

    private string dataUrl = "braleTec_PPCQ_Sound_Data";
    private SoundData MySoundData = new SoundData();
    public bool IsOpenSound
    {
        get{return MySoundData.isOpenSound;}
        // Turning sound off also stops any effect that is playing.
        set 
        { 
            MySoundData.isOpenSound = value;  
            if(!MySoundData.isOpenSound){ StopSound(); };
            writeData();
        }
    }

	private float maxMusicVolume = 0.5f;

    public bool isOpenMusic
    {
        get{return MySoundData.isOpenMusic;}
        // Off fades the music out; on restarts the remembered track.
        set
        {
            MySoundData.isOpenMusic = value;
            if(!MySoundData.isOpenMusic){ StopBGM(); }
            else{ PlaySettingBGM(); }
            writeData();
        }
    }

	void Awake() 
    {
        // The first instance becomes ins. Any later copy destroys its own object and stops here.
        if (ins == null)
        {
            ins = this; 
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        
        // Settings must load before the music state is read.
        loading_UserData();
        if(MySoundData.isOpenMusic)
        {
            PlayBGM();
        }
        else
        {
            StopBGM();
        }
    }

    public void loading_UserData()
    {        
        // A missing or empty key leaves both switches on, the SoundData defaults.
        if(PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            MySoundData = readData();
        }
        else
        {
            MySoundData = new SoundData();
        }
    }

    private SoundData readData()
    {    
        string json = PlayerPrefs.GetString(dataUrl);
        JsonObject jsonObj = SimpleJson.SimpleJson.DeserializeObject<JsonObject> ( json );   

        SoundData data = new SoundData();
        // Only a stored 1 counts as on; any other number reads as off.
        data.isOpenSound    = jsonObj.GetInt("isOpenSound") == 1 ? true : false;
        data.isOpenMusic    = jsonObj.GetInt("isOpenMusic") == 1 ? true : false;

        return data;
    }

    private void writeData()
    {
        JsonObject jsonObj = new JsonObject();
        jsonObj.Add("isOpenSound",  MySoundData.isOpenSound ? 1 : 0 );
        jsonObj.Add("isOpenMusic",  MySoundData.isOpenMusic ? 1 : 0 );

        string json = jsonObj.ToString();
        PlayerPrefs.SetString(dataUrl, json);
    }
    
    /// <summary>
    /// Plays nothing when sound is off or the clip can't be loaded.
    /// </summary>
    public void PlaySound(string AudioName)
    {
        if(!MySoundData.isOpenSound){ return; }  

        AudioClip clip = FindSound(AudioName);
        if (clip == null) return;

        int i = 0;

        // Picks the first source whose clip is unset. PlayOneShot does not assign clip, so a
        // source used this way still matches on later calls.
        for (; i < audioSources.Count; ++i)
        {
            if (audioSources[i].clip == null)
            {
                audioSources[i].PlayOneShot(clip);
                break;
            }
        }

        // When no source matched, including when the list is empty, a new child source is added
        // and plays the clip.
        if (i >= audioSources.Count)
        {
			GameObject go = new GameObject();
            AudioSource source = go.AddComponent<AudioSource>();
            go.transform.SetParent(transform);
          
            audioSources.Add(source);
            audioSources[i].PlayOneShot(clip);
        }
    }

    public void StopSound()
    {
        for (int i = 0; i < audioSources.Count; ++i)
        {
            audioSources[i].Stop();
        }
    }

    public void PlaySettingBGM()
    {
        if(!isBossBGM)
        {
            PlayBGM();
        }
        else
        {
            PlayBossBGM();
        }
    }

    /// <summary>
    /// Loads the track, loops it, and fades the volume to 0.5 over 0.1 s; the boss variant differs
    /// only in its clip and flag.
    /// </summary>
    public void PlayBGM()
    {
        isBossBGM = false;
        if(!MySoundData.isOpenMusic){ return; }
        AudioClip clip = (AudioClip)Resources.Load("GameSound/bgm");
        BGM.clip = clip;
        BGM.Play();
        BGM.loop = true;

        iTween.AudioTo(BGM.gameObject, iTween.Hash(
            "volume", maxMusicVolume,
            "time", 0.1f,
            "easetype", iTween.EaseType.linear
            ));
    }

    public void PlayBossBGM()
    {
        isBossBGM = true;
        if(!MySoundData.isOpenMusic){ return; }
        AudioClip clip = (AudioClip)Resources.Load("GameSound/boss_bgm");
        BGM.clip = clip;
        BGM.Play();
        BGM.loop = true;

        iTween.AudioTo(BGM.gameObject, iTween.Hash(
            "volume", maxMusicVolume,
            "time", 0.1f,
            "easetype", iTween.EaseType.linear
            ));
    }

    /// <summary>
    /// Fades the volume to zero over 0.1 s without calling Stop, so the clip keeps playing
    /// silently.
    /// </summary>
    public void StopBGM()
    {
        iTween.AudioTo(BGM.gameObject, iTween.Hash(
            "volume", 0,
            "time", 0.1f,
            "easetype", iTween.EaseType.linear
            ));
    }

    /// <summary>
    /// Caches only clips that loaded, so a missing name is looked up in Resources again on each
    /// call.
    /// </summary>
    private AudioClip FindSound(string AudioName)
    {
        AudioClip clip = null;
        if (soundList.ContainsKey(AudioName))
        {
            clip = soundList[AudioName];
        }
        else
        {
            clip = (AudioClip)Resources.Load("GameSound/" + AudioName);
            if (clip != null)
            {
                soundList.Add(AudioName, clip);
            }
        }
        return clip;
    }
}


/// <summary>
/// Both switches default to on when no settings are stored.
/// </summary>
public class SoundData
{
    public bool isOpenSound = true;
    public bool isOpenMusic = true;
}

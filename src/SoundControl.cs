/*
 * Plays background music and sound effects through two AudioSources that it adds to its own object
 * in Awake: one loops the clip named bg, and one is shared by all effects. Clips are found by name
 * in the sounds array. The sound and music switches are stored in PlayerPrefs under Sound and
 * Music as 1 or 0, and a missing key counts as on. A switch sets the volume to 1 or 0 rather than
 * stopping playback. Each switch has a pair of buttons; the handlers save the setting and swap
 * which button of the pair is shown.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; SelfCubeControl plays its move sound through this instance.
    /// </summary>
    public static SoundControl nInstace;

    //音符
    public AudioClip[] sounds;
    [Tooltip("player music botton")]
    public Transform PlayerMusicBtnObj;

    [Tooltip("clean music botton")]
    public Transform CleanMusicBtnObj;

    [Tooltip("play sound botton")]
    public Transform PlayerSoundBtnObj;

    [Tooltip("clean sound botton")]
    public Transform CleanSoundBtnObj;

    private AudioSource sfxAudio;
    private AudioSource musicAudio;


    //设置背景音乐
    const string bgSound = "bg";

    void Awake()
    {
        nInstace = this;

        sfxAudio = gameObject.AddComponent<AudioSource>();
        musicAudio = gameObject.AddComponent<AudioSource>();

        sfxAudio.playOnAwake = false;
        musicAudio.playOnAwake = false;

        musicAudio.loop = true;

        // Volumes are set before the music starts, so a muted player hears nothing from the first
        // frame. The music keeps playing silently and becomes audible mid-track when switched back
        // on.
        initSoundBtn();

        PlaySound(musicAudio,GetAudioClip(bgSound));
    }


    public void PlaySoundEffect(string soundName)
    {
        PlaySound(sfxAudio,GetAudioClip(soundName));
    }

    public void initSoundBtn()
    {
        // Each branch hides only one button of the pair, so the other keeps whatever active state
        // the scene gave it.
        if(PlayerPrefs.HasKey("Sound"))
        {
            if(PlayerPrefs.GetInt("Sound") == 1)
            {
                // 打开状态
                PlayerSoundBtnObj.gameObject.SetActive(false);
                

                SetPlaySound(true);

            }
            else
            {//关闭状态
                
                CleanSoundBtnObj.gameObject.SetActive(false);

                SetPlaySound(false);

            }
        }
        else
        {
            // 首次设置我打开状态
            PlayerSoundBtnObj.gameObject.SetActive(false);

            SetPlaySound(true);

        }





        if(PlayerPrefs.HasKey("Music"))
        {
            if(PlayerPrefs.GetInt("Music") == 1)
            {
                // 打开状态
                PlayerMusicBtnObj.gameObject.SetActive(false);
                

                SetPlayMusic(true);

            }
            else
            {//关闭状态
                
                CleanMusicBtnObj.gameObject.SetActive(false);

                SetPlayMusic(false);

            }
        }
        else
        {
            // 首次设置我打开状态
            PlayerMusicBtnObj.gameObject.SetActive(false);

            SetPlayMusic(true);

        }

    }

    public AudioClip GetAudioClip(string audioNmae)
    {
        // The first clip whose name matches is returned. If nothing matches, an error is logged
        // and null is returned, and PlaySound then assigns that null as the clip.
        for(int i=0;i<sounds.Length;i++)
        {
            if(sounds[i].name == audioNmae)
            {
                return sounds[i];
            }
        }




        Debug.LogError("输入名字有错，请检查:"+ audioNmae);

        return null;
    }


    public void PlayerSoundBtn()
    {
        PlayerPrefs.SetInt("Sound" , 1);

        // Save writes PlayerPrefs to storage immediately instead of waiting for a normal quit.
        PlayerPrefs.Save();

        this.PlayerSoundBtnObj.gameObject.SetActive(false);
        this.CleanSoundBtnObj.gameObject.SetActive(true);


        SetPlaySound(true);
          
    }
    public void CleanSoundBtn()
    {
        PlayerPrefs.SetInt("Sound" , 0);

        PlayerPrefs.Save();

        this.PlayerSoundBtnObj.gameObject.SetActive(true);
        this.CleanSoundBtnObj.gameObject.SetActive(false);

        SetPlaySound(false);

    }



    public void PlayerMusicBtn()
    {

        PlayerPrefs.SetInt("Music" , 1);

        PlayerPrefs.Save();

        this.PlayerMusicBtnObj.gameObject.SetActive(false);
        this.CleanMusicBtnObj.gameObject.SetActive(true);


        SetPlayMusic(true);
          
    }
    public void CleanMusicBtn()
    {
        PlayerPrefs.SetInt("Music" , 0);

        PlayerPrefs.Save();

        this.PlayerMusicBtnObj.gameObject.SetActive(true);
        this.CleanMusicBtnObj.gameObject.SetActive(false);

        SetPlayMusic(false);

    }



        //播放声音控制
    public void SetPlaySound(bool isPlay)
    {
        if(isPlay)
        {
            this.sfxAudio.volume = 1;
        }
        else
        {
            this.sfxAudio.volume = 0;
        }
    }

    public void SetPlayMusic(bool isPlay)
    {
        if(isPlay)
        {
            this.musicAudio.volume = 1;
        }
        else
        {
            this.musicAudio.volume = 0;
        }
    }



    /// <summary>
    /// Play restarts the source from the beginning of the clip, so a new effect cuts off any effect
    /// still playing on the shared sfx source.
    /// </summary>
    public void PlaySound(AudioSource nAudioSource,AudioClip nAudioClip)
    {
        nAudioSource.clip = nAudioClip;
        nAudioSource.Play();
    }




}

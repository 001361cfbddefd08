/*
 * Loads graphics, sound and mouse settings from PlayerPrefs with fallback defaults, pushes them
 * into the options and button panels, and applies quality and audio state through Apply. While
 * running, Update copies music volume and quality back from the options panel every frame, so the
 * panel holds the live values that Save writes. SaveSound stores the sound flag separately.
 */
using System.Security.Cryptography;
using UnityEngine;

public class options : MonoBehaviour
{
    private int graphicsQuality = 1;
    private int defaultGraphicsQuality = 1;

    public bool sound = false;
    private int defaultSound = 1;

    public float soundVolume = 1.0f;
    private float defaultSoundVolume = 1.0f;

    public float musicVolume = 0.3f;
    private float defaultMusicVolume = 0.3f;

    private float mouseSensivity = 3.0f;
    private float defaultMouseSensivity = 3.0f;

    public bool touchInput = true;

    public void Load()
    {
        graphicsQuality = PlayerPrefs.GetInt("graphicsQuality", defaultGraphicsQuality);

        sound = IntToBoolean(PlayerPrefs.GetInt("sound", defaultSound));
        soundVolume = PlayerPrefs.GetFloat("soundVolume", defaultSoundVolume);
        musicVolume = PlayerPrefs.GetFloat("musicVolume", defaultMusicVolume);

        mouseSensivity = PlayerPrefs.GetFloat("mouseSensivity", defaultMouseSensivity);

        // These go into the options panel because Update reads them back from that panel on the
        // next frame. Skipping this would overwrite the loaded values.
        ngui.gui.optionsPanel.VolumeMusic = musicVolume;
        ngui.gui.optionsPanel.Quality = graphicsQuality;

        // The panel is shown and then hidden in the same call, so the button panel always ends
        // hidden after Load.
        ngui.gui.buttonPanel.Visible = true;
        ngui.gui.buttonPanel.Visible = false;

        ngui.gui.buttonPanel.SoundOn = sound;

        Apply();
    }

    public string GetPass()
    {
        int[] arr = new int[16];
        string pass = string.Empty;
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        byte[] buffer = new byte[1];
        for (int x = 0; x < arr.Length; x++)
        {
            do
            {
                // Bytes 240 to 255 are rejected because 240 is a multiple of 20, which keeps
                // buffer[0] % 20 uniform. For example, 245 is redrawn and 33 gives 70 + 13 = 83,
                // so each character code falls between 70 and 89.
                rng.GetBytes(buffer);
            } while (buffer[0] >= 240);
            arr[x] = 70 + buffer[0] % 20;
            pass += (char)arr[x];
        }
        return pass;
    }

    private void Update()
    {
        core.sounds.music.volume = ngui.gui.optionsPanel.VolumeMusic;
        musicVolume = ngui.gui.optionsPanel.VolumeMusic;
        // The cast truncates the float Quality, so 2.9 becomes level 2.
        graphicsQuality = (int)ngui.gui.optionsPanel.Quality;
    }

    public void OnChangeMusic(float value)
    {
        ngui.gui.optionsPanel.VolumeMusic = value;
        musicVolume = value;
        Apply();
    }

    private void OnChangeQuality(float value)
    {
        if (ngui.gui.optionsPanel.Visible)
        {
            // Changes that arrive while the options panel is hidden are ignored.
            ngui.gui.optionsPanel.Quality = value;
        }
    }

    private void Apply()
    {
        QualitySettings.SetQualityLevel(graphicsQuality, true);

        // Audio is turned off only when both volumes are exactly zero. The disable flag makes Off
        // and On run once per change of state instead of on every Apply.
        if (soundVolume == 0 && musicVolume == 0)
        {
            if (core.sounds.disable == false)
            {
                core.sounds.disable = true;
                core.sounds.Off();
                Debug.Log("Off");
            }
        }
        else
        {
            if (core.sounds.disable == true)
            {
                core.sounds.disable = false;
                core.sounds.On();
                Debug.Log("On");
            }
        }

        if (core.sounds.music != null)
        {
            core.sounds.music.volume = musicVolume;
        }
    }

    /// <summary>
    /// This does not store the sound flag, because SaveSound writes that key.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("graphicsQuality", graphicsQuality);
        PlayerPrefs.SetFloat("soundVolume", soundVolume);
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("mouseSensivity", mouseSensivity);
        Apply();
    }

    public void SaveSound()
    {
        sound = core.sounds.on;
        PlayerPrefs.SetInt("sound", BooleanToInt(sound));
    }

    private void SaveHint()
    {
    }

    public void Fullscreen()
    {
        if (!Screen.fullScreen)
        {
            // Entering fullscreen switches to the current display resolution, while the else
            // branch only clears the fullscreen flag.
            int x = Screen.currentResolution.width;
            int y = Screen.currentResolution.height;
            Screen.SetResolution(x, y, true);
        }
        else
        {
            Screen.fullScreen = false;
        }
    }

    public void WindowMode()
    {
        Screen.fullScreen = false;
    }

    private bool IntToBoolean(int digit)
    {
        // Any stored value of 1 or more reads as true, and 0 or a negative value reads as false.
        if (digit >= 1)
        {
            return true;
        }
        return false;
    }

    private int BooleanToInt(bool value)
    {
        if (value)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

}

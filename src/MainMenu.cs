/*
 * Backs the main menu: fills a resolution dropdown from the display's supported resolutions and
 * preselects the current one, and offers handlers for scene loading, quitting, volume, quality
 * level and resolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using TMPro;

public class MainMenu : MonoBehaviour
{
    public AudioMixer audioMixer;
    public TMP_Dropdown resolutionDropdown;
   
    
    Resolution[] resolutions;

    private void Start()
    {
        resolutions = Screen.resolutions;

        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        // Stays 0 if no entry matches the current width and height, so the first listed resolution
        // is shown.
        int currentResolutionIndex = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }

        }
        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
    }

    public void PlayButton()
    {
       SceneManager.LoadScene("BaseScene");
    }
    public void LoadButton()
    {
        SceneManager.LoadScene("BaseScene");
    }

    public void QuitButton()
    {
        Application.Quit();
    }
    public void SetVolume(float volume)
    {
        // A value of exactly -40 sends -80 to the mixer's Volume parameter; every other value is
        // passed through unchanged.
        if (volume == -40f)
        {
            audioMixer.SetFloat("Volume", -80);
        }
        else 
        { 
            audioMixer.SetFloat("Volume", volume);
        }
    }


    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void SetResolution(int resolutionIndex)
    {
        // The dropdown index matches the resolutions array because options were added in the same
        // order; the current fullscreen mode is kept.
        Resolution resolution = resolutions[resolutionIndex];

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }


}

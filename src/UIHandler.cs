/*
 * Owns the in-game UI and settings, reached by others through a static instance for the prompt,
 * mask indicator, door images and options panel. The volume and sensitivity sliders apply changes
 * at once and save them to PlayerPrefs. Start restores saved values through the same setters.
 * GameWon and GameLost fade a full-screen image to black over two seconds, unlock the cursor, then
 * show the matching end screen.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
    public static UIHandler instance;

    public GameObject optionsPanel;

    public Slider volumeSlider;
    public Slider mouseSensSlider;

    public TextMeshProUGUI interactionText;
    public Image maskIndicatorImage;

    public List<GameObject> doorImages = new List<GameObject>();

    public Image fadeImage;

    public GameObject GameOverScreen;
    public GameObject VictroyScreen;

    [HideInInspector] public bool gameOver;

    public float audioVolume;
    public AudioSource mainAudioSource;

    private bool toggleOptions;

    private void Awake()
    {
        instance = this;

        // Listeners are attached before Start sets the slider values, so those assignments also
        // reach the setters.
        volumeSlider.onValueChanged.AddListener(SetVolume);
        mouseSensSlider.onValueChanged.AddListener(SetSensitivity);
    }
    private void Start()
    {
        audioVolume = PlayerPrefs.GetFloat("audio_volume");

        //Slider inistialization
        float savedVolume = PlayerPrefs.GetFloat("volume", 0.3f);
        volumeSlider.value = savedVolume;
        // Called directly because assigning an unchanged slider value does not raise
        // onValueChanged.
        SetVolume(savedVolume);

        float savedSens = PlayerPrefs.GetFloat("mouseSensitivity", 30f);
        mouseSensSlider.value = savedSens;
        SetSensitivity(savedSens);
    }
    //Functions for updating settings, called from the sliders
    public void SetSensitivity(float sensitivity)
    {
        Debug.Log($"updating sensitivity {sensitivity}");
        FirstPersonCamera.instance.mouseSensitivity = sensitivity;
        PlayerPrefs.SetFloat("mouseSensitivity", sensitivity);
        PlayerPrefs.Save();
    }
    public void SetVolume(float volume)
    {
        audioVolume = volume;
        // Zero mutes; any other value gets a 0.2 boost, so a slider value of 0.3 plays at 0.5.
        if (volume <= 0)
        {
            mainAudioSource.volume = 0;
        }
        else
        {
            mainAudioSource.volume = volume + 0.2f;
        }

        PlayerPrefs.SetFloat("volume", volume);
        PlayerPrefs.Save();
    }
    public void ToggleOptions()
    {
        // Open state is tracked here rather than read from the panel, so each call flips it.
        toggleOptions = !toggleOptions;
        // The camera is locked while the panel is open and the cursor is freed for the sliders.
        FirstPersonCamera.instance.lockPlayerCamera = toggleOptions;

        if (toggleOptions)
        {
            optionsPanel.SetActive(toggleOptions);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else
        {
            optionsPanel.SetActive(toggleOptions);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void UpdateInteractText(string text)
    {
        interactionText.text = text;
    }

    public void EnableDoorImages(bool toggle)
    {
        foreach (GameObject doorImage in doorImages)
        {
            doorImage.SetActive(toggle);
        }
    }
    public void UpdateMaskIndicator(Sprite sprite)
    {
        // Requires a non-null sprite, since its name is read first.
        Debug.Log(sprite.name);
        maskIndicatorImage.sprite = sprite;
    }

    public void GameWon()
    {
        fadeImage.gameObject.SetActive(true);
        StartCoroutine(FadeScreenToBlack(2f, true));
        // Set at once, before the fade completes.
        gameOver = true;
    }
    public void GameLost()
    {
        fadeImage.gameObject.SetActive(true);
        StartCoroutine(FadeScreenToBlack(2f, false));
        gameOver = true;
    }

    IEnumerator FadeScreenToBlack(float duration, bool won)
    {
        float elapsed = 0f;
        Color color = fadeImage.color;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Alpha rises linearly with time: after 0.5 s of a 2 s fade it is 0.25, and the
            // colour's RGB is kept.
            float alpha = Mathf.Clamp01(elapsed / duration);
            fadeImage.color = new Color(color.r, color.g, color.b, alpha);
            yield return null;
        }
        // Ensures full opacity whatever the last frame's timing was.
        fadeImage.color = new Color(color.r, color.g, color.b, 1f);

        // Frees the cursor so the end screen can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        if (won) VictroyScreen.SetActive(true);
        else GameOverScreen.SetActive(true);
    }

    public void LoadMainMenu()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}

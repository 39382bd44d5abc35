/*
 * Shows a loading screen and loads a scene by build index in the background. A slider moves toward
 * the load progress each frame, and the scene is allowed to activate once the bar reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Security.Cryptography;
using Random = UnityEngine.Random;
 
public class LoadingScript : MonoBehaviour
{
    [SerializeField] private GameObject loadingScene;
    [SerializeField] private Slider loadingSlider;
    [SerializeField] private GameObject fullLoading_Slider;
     
    public void LoadScene(int levelIndex) {
        StartCoroutine(LoadingSceneAsynchronously(levelIndex));
    }
     
    //Loading Scene asynchronously using Slider
    IEnumerator LoadingSceneAsynchronously(int levelIndex) {
        //loadingSlider initial value
        loadingSlider.value = 0f;
 
        //Loading loadingScene first
        loadingScene.SetActive(true);
 
        //Loading the new scene where index is 'levelIndex' parameter
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelIndex);
        
        // With activation held back, Unity stops operation.progress at 0.9 and isDone stays false,
        // so the loop below decides when the switch happens.
        operation.allowSceneActivation =false;

        float progress = 0f;

        //Loading scene in background, until its fully loaded
        while (!operation.isDone) {
            
                // The slider moves at most Time.deltaTime per frame, about one full unit per
                // second, so reaching 0.9 takes at least roughly 0.9 seconds even for a fast load.
                progress =  Mathf.MoveTowards(progress, operation.progress, Time.deltaTime);
                loadingSlider.value = progress;
            
                if (progress >= 0.9f){
                loadingSlider.value = 1f;
                 
                fullLoading_Slider.SetActive(true);
                operation.allowSceneActivation =true;
                }
            yield return null;
         }
    }
}

/*
 * Shows the play button two seconds after the scene starts, then tweens its scale with DOTween
 * toward scaleTo, which is derived from this object's own starting scale.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnableObject : MonoBehaviour
{
    [SerializeField] private Button playButton;
    [SerializeField] private GameObject logo;
    private Vector3 defaultScale, scaleTo;

    void Start()
    {
        // StartCoroutine runs only up to the first wait, so defaultScale and scaleTo are set
        // before the play button is scaled.
        StartCoroutine(DisplayObject());
        defaultScale = transform.localScale;
        scaleTo = defaultScale * 1f;
    }

    private IEnumerator DisplayObject()
    {
        yield return new WaitForSeconds(2);
        playButton.gameObject.SetActive(true);

        ScalePlayButton();
    }

    void ScaleLogo()
    {
        logo.transform.DOScale(scaleTo, 1.5f).SetEase(Ease.InOutSine).SetLoops(1, LoopType.Yoyo);
    }

    void ScalePlayButton()
    {
        playButton.transform.DOScale(scaleTo, 2f).SetEase(Ease.InOutSine).SetLoops(1, LoopType.Yoyo);
    }

    private void GoToLogin()
    {
        SceneManager.LoadScene("LoginScene");
    }
}

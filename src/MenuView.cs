/*
 * Fades a full-screen black front image to act as the view's open and close transitions. The view
 * starts fully black when it wakes, so the screen is covered until OpenMotion runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;
using DG.Tweening;
using UnityEngine.UI;

public class MenuView : ViewBase
{
    [SerializeField, SetComponent("Front")] private Image _Front;

    private void Awake()
    {
        _Front.gameObject.SetActive(true);
        _Front.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _Front.color = new Color(0, 0, 0, 1);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public IEnumerator OpenMotion()
    {
        _Front.color = new Color(0, 0, 0, 1);
        _Front.gameObject.SetActive(true);
        // The tween runs on its own while the coroutine waits the same 0.5 seconds in real time.
        _Front.DOFade(0, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSecondsRealtime(0.5f);
        // Hidden once clear so the front image no longer covers the view.
        _Front.gameObject.SetActive(false);
    }

    public IEnumerator CloseMotion()
    {
        _Front.color = new Color(0, 0, 0, 0);
        _Front.gameObject.SetActive(true);
        _Front.DOFade(1, 0.3f).SetEase(Ease.Linear);
        // The front stays active and opaque after closing; the next OpenMotion sets it black again
        // before fading.
        yield return new WaitForSecondsRealtime(0.3f);
    }

    public override void SetInitialize(object obj)
    {
    }

    public override void DrawUpdate()
    {
    }
}

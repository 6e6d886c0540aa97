/*
 * Displays tutorial gesture hints by turning on one panel at a time out of six. ShowWithDuration
 * stores the wait time and starts the Show coroutine by name. Show first turns every panel off
 * through Hide, then dispatches on the gesture to a Show method that activates a panel and records
 * it in cur, then waits duration seconds. Enabling the component caches the main camera, clears
 * the click flag and hides all panels. ShowTip writes its text straight into contentLabel.
 */
using System.Collections.Generic;
using UILib;
using UnityEngine;

public class TutorialUI : MonoBehaviour
{
    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject upPanel;
    public GameObject downPanel;
	public GameObject riderPanel;
    public GameObject darkPanel;
    public GameObject cur;
    float duration;
    Camera mainCamera;

	public UnityEngine.UI.Text contentLabel;

    private bool showClick;
    private bool showTip;

	private float showTipTime;

	private Vector3 clickPos;

	private int type = 0;

	private int path = 0;

    void OnEnable()
    {
        mainCamera = Camera.main;
        showClick = false;
        Hide();
    }

	public void SetData(int _type, int _path)
	{
		type = _type;
		path = _path;
	}

    public void ShowWithDuration(Gesture id = Gesture.Left, GameObject _clickTarget = null, float _duration = 2)
    {
        duration = _duration;
        // Because the coroutine is started by its string name, StopCoroutine with the same name
        // can stop it. The gesture is passed as its single argument.
        StartCoroutine("Show", id);
    }

    public System.Collections.IEnumerator Show(Gesture id)
      {
        // Hiding first keeps an earlier hint from staying visible next to the new one. cur is not
        // cleared here.
        Hide();
        switch (id)
        {
            case Gesture.Left:
                ShowLeft();
                break;
            case Gesture.Right:
                ShowRight();
                break;
            case Gesture.Click:
                ShowClick();
                break;
            case Gesture.Up:
                ShowUp();
                break;
            case Gesture.Down:
                ShowDown();
                break;
            case Gesture.Dark:
                ShowDark();
                break;
            case Gesture.Slingshot_1:
                ShowSlingshot(1);
                break;
            case Gesture.SlingShot_2:
                ShowSlingshot(2);
                break;
            case Gesture.MeshRoom:
                ShowMeshRoom();
                break;
            case Gesture.River:
                ShowRiver();
                break;
        }

        yield return new WaitForSeconds(duration);
    }

    public void ShowLeft()
    {
        cur = leftPanel;
        cur.SetActive(true);
    }

    public void ShowRight()
    {
        cur = rightPanel;
        cur.SetActive(true);
    }

    public void ShowUp()
    {
        cur = upPanel;
        cur.SetActive(true);
    }

    public void ShowDown()
    {
        cur = downPanel;
        cur.SetActive(true);
    }

    public void ShowDark()
    {
        cur = darkPanel;
        cur.SetActive(true);
    }

	public void ShowMeshRoom()
	{
	}

	public void ShowRiver()
	{
		cur = riderPanel;
		cur.SetActive(true);
	}

    /// <summary>
    /// Step 1 reuses the down hint and step 2 the up hint. Any other step leaves every panel off.
    /// </summary>
    public void ShowSlingshot(int step)
    {
        switch (step)
        {
           case 1:
                ShowDown();
                break;
            case 2:
                ShowUp();
                break;
        }
    }

    public void ShowClick()
    {
        // No panel is activated, so a click gesture leaves all panels off after Show's Hide call.
        showClick = true;
    }

    public void Hide()
    {
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
        upPanel.SetActive(false);
        downPanel.SetActive(false);
        darkPanel.SetActive(false);
		riderPanel.SetActive(false);
    }

    public void ShowTip(string tipString,float time)
	{
		showTip = true;
		contentLabel.text = tipString;
		showTipTime = time;
    }
}

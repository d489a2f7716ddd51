/*
 * Logs out by reloading the Loading scene. loadScene starts the load with activation held back,
 * clears the user info and all PlayerPrefs, and waits until loading is ready. It then removes
 * every game event handler and lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogOffWindow : BaseUI
{
    AsyncOperation asyncOperation;
    public void logOff()
    {
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        asyncOperation = SceneManager.LoadSceneAsync("Loading");
        // Holding activation keeps the current scene alive until the data is cleared and the
        // handlers are removed.
        asyncOperation.allowSceneActivation = false;
        BraleTecUseInfo.ClearUserInfo();
        yield return new WaitForSeconds(0.1f);
        //清空PlayerPrefs数据
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // With activation off, Unity stops progress at 0.9, so this waits for that point rather
        // than for isDone.
        while (!asyncOperation.isDone && asyncOperation.progress < 0.9f)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        // The Game scene's objects go with it, so their event handlers must go too: the next
        // Game scene adds its own.
        foreach (GMEventType type in System.Enum.GetValues(typeof(GMEventType)))
            GameEventConter.Instance.RemoveEventAll(type);
        asyncOperation.allowSceneActivation = true;
    }

    protected override void OnShow(params object[] param)
    {

    }

    protected override void OnHide()
    {

    }

    protected override void OnInit()
    {

    }

    protected override void OnAwake()
    {

    }

    protected override void OnDestroy()
    {

    }
}

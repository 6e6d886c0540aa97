/*
 * Unity component with parameterless methods for UI event wiring, each opening another screen
 * through its static Show call or invoking an event assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIHelper : MonoBehaviour
{
    public UnityEvent onEvent;
    public void ExecuteEvent()
    {
        // The null check stops a component that was added without a serialized event from
        // throwing.
        if (onEvent != null)
            onEvent.Invoke();
    }

    public void OnClickStore()
    {
        StoreUI.Show();
    }
    public void onClickExitingEvents()
    {
    }
    public void onClickNothing()
    {
        NoticeUI.Show("该功能尚未开启，敬请期待！", null, 1.5f, 0);
    }
    public void onClickGift()
    {
        GiftUI.Show(GiftType.ZJGift, null, false);
    }
    public void OnClickUpgrade()
    {
        UpgradeInGame.Show(RoleManager.instance.getCurRoleItemID(), false);
    }
    public void OnClickVIP()
    {
        UIVIP.Show(-1, -1);
    }
    public void OnClickPrepareGame()
    {
        PrepareGame.Show();
    }
}

/*
 * Each button registers in a static list on Awake and unregisters on OnDestroy, so RefreshButton
 * reaches all live buttons. Enabling any one button refreshes them all. Only Type360 buttons on
 * the Q360 channel are shown, and only before login.
 */
using UnityEngine;using System.Collections.Generic;public class ChannelButton:MonoBehaviour{public TypeChannel m_type;private static List<ChannelButton>s_listChannelButton=new List<ChannelButton>();public static void RefreshButton(){bool a=ActivitysInterface.s_isLogin;foreach(ChannelButton b in s_listChannelButton){b.gameObject.SetActive(!a&&b.m_type==TypeChannel.Type360&&GameDataManager.getCurrentChannel()==GameChannel.Q360);}}public void Awake(){s_listChannelButton.Add(this);switch(m_type){case TypeChannel.Type360:
			
			gameObject.SetActive(GameDataManager.getCurrentChannel()==GameChannel.Q360);
			// Awake ignores login state, while RefreshButton also checks it.
			break;default:
			gameObject.SetActive(false);
			break;}}public void OnClickChannel(){switch(m_type){case TypeChannel.Type360:
			
			SDKManager.instance.sdkInstance.Login();
			break;default:
			break;}}public void OnEnable(){RefreshButton();}public void OnDestroy(){s_listChannelButton.Remove(this);}}

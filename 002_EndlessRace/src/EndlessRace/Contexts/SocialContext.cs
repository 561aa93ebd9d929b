using EndlessRace.Common;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
    public class SocialContext : Context
    {
        private IRootCommonContext _root;

        public SocialContext(IRootCommonContext root)
        {
            _root = root;
            if(TapjoyController.Instance!=null)
                TapjoyController.Instance.ReviveReceived += GiveVideoReward;

            IsFBGiftAvailable = PlayerPrefs.GetInt("OnFBPage") == 0;
            IsTwitterGiftAvailable = PlayerPrefs.GetInt("OnTwitterPage") == 0;
        }

        private readonly Property<bool> _privateIsFBGiftAvailableProperty = new Property<bool>();
        public Property<bool> IsFBGiftAvailableProperty {get{return _privateIsFBGiftAvailableProperty;}}
        public bool IsFBGiftAvailable {get{return IsFBGiftAvailableProperty.GetValue();} set{IsFBGiftAvailableProperty.SetValue(value);}}

        private readonly Property<bool> _privateIsTwitterGiftAvailableProperty = new Property<bool>();
        public Property<bool> IsTwitterGiftAvailableProperty {get{return _privateIsTwitterGiftAvailableProperty;}}
        public bool IsTwitterGiftAvailable {get{return IsTwitterGiftAvailableProperty.GetValue();} set{IsTwitterGiftAvailableProperty.SetValue(value);}}

        public void OnFBLogin()
        {
        }

        public void OnFBPage()
        {
            if(PlayerPrefs.GetInt("OnFBPage") == 0)
            {
                GiveReward(Configs.FBClickReward);
                PlayerPrefs.SetInt("OnFBPage", 1);
                IsFBGiftAvailable = false;
            }
            _root.ModelSettings.ButtonClickLogged("FB Click");
            OpenFacebookPage();
        }
        public void OnFBLogout()
        {
        }

        public void OnTwitterPage()
        {
            if(PlayerPrefs.GetInt("OnTwitterPage") == 0)
            {
                GiveReward(Configs.TwitterClickReward);
                PlayerPrefs.SetInt("OnTwitterPage", 1);
                IsTwitterGiftAvailable = false;
            }
            _root.ModelSettings.ButtonClickLogged("Twitter Click");
            Application.OpenURL ("https://www.twitter.com/studio_example");
        }
        public void OnTwitterLogout()
        {
        }

        public void OnTwitterLogin()
        {
        }

        private void OpenFacebookPage()
        {
            if(checkPackageAppIsPresent("com.facebook.katana"))
            {
                Application.OpenURL ("fb://page/000000000000000");
            }
            else
            {
                Application.OpenURL ("https://www.facebook.com/example.game.page");
            }
        }

        private bool checkPackageAppIsPresent(string package){
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject launchActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = launchActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
            int count = appList.Call<int>("size");
            for(int i =0; i< count; i++){
                AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get",i);
                string packageNew = appInfo.Get<string>("packageName");
                if(packageNew.CompareTo(package) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void WatchVideo()
        {
            if (TapjoyController.Instance == null)
                return;
            // Webplayer builds do not support video
            _root.ModelSettings.ButtonClickLogged("Watch Reward Video click");
            #if UNITY_WEBPLAYER
            return;
            #endif

            if (TapjoyController.Instance.IsReviveVideoLoaded)
            {
                TapjoyController.Instance.ShowReviveVideo ();
            }
            else
            {
                _root.InfoDialogUI.Title = Localization.Localize ("NO VIDEO ENABLED");
                _root.InfoDialogUI.Text = Localization.Localize ("Check back later");
                _root.InfoDialogUI.ButtonText = "OK";
                _root.InfoDialogUI.Show ();
            }
        }

        private void GiveVideoReward()
        {
            GiveReward(Configs.VideoReward);
        }

        private void GiveReward(int reward)
        {
            _root.ModelSettings.Money += reward;
            _root.InfoDialogUI.Title = Localization.Localize ("YOU WON");
            _root.InfoDialogUI.Text = reward.ToString () + " $";
            _root.InfoDialogUI.ButtonText = "OK";
            _root.InfoDialogUI.Show ();
        }
    }
}

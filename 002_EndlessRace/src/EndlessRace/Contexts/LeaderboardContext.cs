/*
 * Backs the leaderboard screen with bindable data. LeaderboardItem is one row, and
 * LeaderboardContext holds the local player's own entry, the sign-in flags and the row collection.
 * FillTable copies all of this from the PlayerLeaderboardModel singleton. It runs on Show and each
 * time the model raises OnUpdateCompleteAction, which the constructor subscribes to. Login only
 * starts Play Games authentication, and the flags change on the next FillTable.
 */
using UnityEngine;
using EZData;
using System.Collections.Generic;
using EndlessRace;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// One leaderboard row. Place and Score are stored as text ready for display.
    /// </summary>
    public class LeaderboardItem : EZData.Context
    {
        readonly Property<string> _privatePlaceProperty = new Property<string>();
        
        public Property<string> PlaceProperty
        {
            get { return _privatePlaceProperty; }
        }
        
        public string Place
        {
            get { return PlaceProperty.GetValue(); }
            set { PlaceProperty.SetValue(value); }
        }
        
        readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
        
        public Property<Texture2D> AvatarProperty
        {
            get { return _privateAvatarProperty; }
        }
        
        public Texture2D Avatar
        {
            get { return AvatarProperty.GetValue(); }
            set { AvatarProperty.SetValue(value); }
        }
        
        /// <summary>
        /// Name of the row's background sprite. FillTable picks "achievement_bg_green" for the
        /// local player's row and "achievement_bg_grey" for every other row.
        /// </summary>
        readonly Property<string> _privateSpriteProperty = new Property<string>();
        
        public Property<string> SpriteProperty
        {
            get { return _privateSpriteProperty; }
        }
        
        public string Sprite
        {
            get { return SpriteProperty.GetValue(); }
            set { SpriteProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateNameProperty = new Property<string>();
        
        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }
        
        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateScoreProperty = new Property<string>();
        
        public Property<string> ScoreProperty
        {
            get { return _privateScoreProperty; }
        }
        
        public string Score
        {
            get { return ScoreProperty.GetValue(); }
            set { ScoreProperty.SetValue(value); }
        }
    }

    public class LeaderboardContext : BaseVisibilityContext
    {
        private RootGarage _root;
        
        readonly Property<Texture2D> _privateSelfAvatarProperty = new Property<Texture2D>();
        
        public Property<Texture2D> SelfAvatarProperty
        {
            get { return _privateSelfAvatarProperty; }
        }
        
        public Texture2D SelfAvatar
        {
            get { return SelfAvatarProperty.GetValue(); }
            set { SelfAvatarProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateSelfNameProperty = new Property<string>();
        
        public Property<string> SelfNameProperty
        {
            get { return _privateSelfNameProperty; }
        }
        
        public string SelfName
        {
            get { return SelfNameProperty.GetValue(); }
            set { SelfNameProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateSelfPlaceProperty = new Property<string>();
        
        public Property<string> SelfPlaceProperty
        {
            get { return _privateSelfPlaceProperty; }
        }
        
        public string SelfPlace
        {
            get { return SelfPlaceProperty.GetValue(); }
            set { SelfPlaceProperty.SetValue(value); }
        }
        
        /// <summary>
        /// True only when the model has a SelfLeaderboardItem. The self avatar, name and place are
        /// written only in that case, so otherwise they keep their earlier values.
        /// </summary>
        readonly Property<bool> _privateSelfVisibleProperty = new Property<bool>();
        
        public Property<bool> SelfVisibleProperty
        {
            get { return _privateSelfVisibleProperty; }
        }
        
        public bool SelfVisible
        {
            get { return SelfVisibleProperty.GetValue(); }
            set { SelfVisibleProperty.SetValue(value); }
        }
        
        
        
        readonly Property<bool> _privateLoggedInProperty = new Property<bool>();
        
        public Property<bool> LoggedInProperty
        {
            get { return _privateLoggedInProperty; }
        }
        
        public bool LoggedIn
        {
            get { return LoggedInProperty.GetValue(); }
            set { LoggedInProperty.SetValue(value); }
        }
        
        readonly Property<bool> _privateLoggedInPlayGameServicesProperty = new Property<bool>();
        
        public Property<bool> LoggedInPlayGameServicesProperty
        {
            get { return _privateLoggedInPlayGameServicesProperty; }
        }
        
        public bool LoggedInPlayGameServices
        {
            get { return LoggedInPlayGameServicesProperty.GetValue(); }
            set { LoggedInPlayGameServicesProperty.SetValue(value); }
        }
        
        /// <summary>
        /// Set to true on every FillTable. The Play Games flag, by contrast, is read from
        /// PlayGameServices.isSignedIn.
        /// </summary>
        readonly Property<bool> _privateLoggedInGameCenterProperty = new Property<bool>();
        
        public Property<bool> LoggedInGameCenterProperty
        {
            get { return _privateLoggedInGameCenterProperty; }
        }
        
        public bool LoggedInGameCenter
        {
            get { return LoggedInGameCenterProperty.GetValue(); }
            set { LoggedInGameCenterProperty.SetValue(value); }
        }
        
        /// <summary>
        /// Rows for the table view, cleared and refilled by each FillTable.
        /// </summary>
        readonly Collection<LeaderboardItem> _privateLeaderboardTable = new Collection<LeaderboardItem>(false);
        
        public Collection<LeaderboardItem> LeaderboardTable
        {
            get { return _privateLeaderboardTable; }
        }
        
        readonly Property<bool> _privateIsTableRepositionProperty = new Property<bool>();
        
        public Property<bool> IsTableRepositionProperty
        {
            get { return _privateIsTableRepositionProperty; }
        }
        
        public bool IsTableReposition
        {
            get { return IsTableRepositionProperty.GetValue(); }
            set { IsTableRepositionProperty.SetValue(value); }
        }
        
        
        public LeaderboardContext( RootGarage root )
        {
            _root = root;
            // OnUpdateCompleteAction is static and nothing here detaches FillTable. The table is
            // therefore refilled on each model update, even while the screen is hidden.
            PlayerLeaderboardModel.OnUpdateCompleteAction += FillTable;
        }
        
        public override void Show()
        {   
	        // The table is rebuilt before base.Show, so the screen opens with current data.
	        FillTable();
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }
        
        public void Login()
        {
            PlayGameServices.authenticate();
            Debug.Log("LOGIN");
        }
        
        /// <summary>
        /// Re-entrancy guard: if adding rows leads back into FillTable, the nested call returns at
        /// once instead of clearing the collection mid-fill.
        /// </summary>
        bool IsFillingTable = false;
        
        public void FillTable()
        {
	        if(IsFillingTable) return;
	        
	        SelfVisible = (PlayerLeaderboardModel.Instance.SelfLeaderboardItem!=null);
	        LoggedInGameCenter = true;
	        LoggedInPlayGameServices = PlayGameServices.isSignedIn();
	        // LoggedIn follows the Play Games sign-in state alone.
	        LoggedIn = LoggedInPlayGameServices;
	        if(SelfVisible) {
	            SelfAvatar = PlayerLeaderboardModel.Instance.SelfLeaderboardItem.AvatarTexture;
	            SelfName = PlayerLeaderboardModel.Instance.SelfLeaderboardItem.Name;
	            SelfPlace = PlayerLeaderboardModel.Instance.SelfLeaderboardItem.Place;
	        }
	        
	        IsFillingTable = true;
	        
	        // Clearing first means each fill replaces all rows, and an empty Leaderboard list
	        // leaves the table empty.
	        LeaderboardTable.Clear();
	        
	        List<PlayerLeaderboardItem> leaderboard = PlayerLeaderboardModel.Instance.Leaderboard;
	        
	        for(int i=0;i<leaderboard.Count;i++) {
		        LeaderboardItem item = new LeaderboardItem();
		        // Place is the 1-based list position, so the model's list order decides the
		        // ranking; index 0 becomes "1".
		        item.Place = (i+1)+"";
		        // The row whose Id equals the local Play Games player id gets the green sprite.
		        item.Sprite = (leaderboard[i].Id==PlayGameServices.getLocalPlayerInfo().playerId) ? "achievement_bg_green" : "achievement_bg_grey";
		        item.Name = leaderboard[i].Name;
		        item.Score = leaderboard[i].Score.ToString();
		        item.Avatar = leaderboard[i].AvatarTexture;
		        
		        LeaderboardTable.Add(item);
	        }
	        
	        IsFillingTable = false;
        }
    }
}

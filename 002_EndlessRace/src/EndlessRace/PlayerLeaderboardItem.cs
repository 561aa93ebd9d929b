/*
 * Plain holder for one leaderboard entry: id, name, score and place as strings, plus an avatar URL
 * and texture.
 */
using UnityEngine;
using SimpleSQL;

namespace EndlessRace {
	public class PlayerLeaderboardItem {
		public string Id { get; set; }
		public string Name { get; set; }
		public string Score { get; set; }
		public string Place { get; set; }
		public string AvatarUrl { get; set; }
		public Texture2D AvatarTexture { get; set; }
	}
}

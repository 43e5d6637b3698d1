// The game's own [leaderboard] inspector annotation.
using UnityEngine;

public class leaderboardAttribute : PropertyAttribute {
}

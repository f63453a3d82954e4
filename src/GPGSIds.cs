/*
 * Groups six compile-time string constants, one leaderboard identifier and five achievement
 * identifiers, as static members of a class that has no instances.
 */
using UnityEngine;


public static class GPGSIds
{
  public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID";
  public const string achievement_1 = "ACHIEVEMENT_1_ID";
  public const string achievement_2 = "ACHIEVEMENT_2_ID";
  public const string achievement_3 = "ACHIEVEMENT_3_ID";
  public const string achievement_4 = "ACHIEVEMENT_4_ID";
  public const string achievement_5 = "ACHIEVEMENT_5_ID";

}

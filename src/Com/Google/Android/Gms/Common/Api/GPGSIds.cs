/*
 * Declares a Result contract that exposes a Status through getStatus and a callback that receives
 * such a result, plus GPGSIds, a static class of string constants for achievement and leaderboard
 * identifiers.
 */
namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }

  /// <summary>
  /// The R : Result constraint lets an onResult body call getStatus on its argument without a cast.
  /// </summary>
  public interface ResultCallback<R> where R : Result
  {
    void onResult(R result);
  }
}

public static class GPGSIds
{
  /// <summary>
  /// These are const, so their values are copied into any calling code at compile time; changing
  /// one requires rebuilding that code.
  /// </summary>
  public const string achievement_60000_meters = "ACHIEVEMENT_60000_METERS_ID";
  public const string achievement_20000_meters = "ACHIEVEMENT_20000_METERS_ID";
  public const string achievement_100000_pionts = "ACHIEVEMENT_100000_PIONTS_ID";
  public const string achievement_200000_meters = "ACHIEVEMENT_200000_METERS_ID";
  public const string achievement_30000_meters = "ACHIEVEMENT_30000_METERS_ID";
  public const string achievement_100000_points = "ACHIEVEMENT_100000_POINTS_ID";
  public const string achievement_80000_meters = "ACHIEVEMENT_80000_METERS_ID";
  public const string achievement_40000_meters = "ACHIEVEMENT_40000_METERS_ID";
  public const string achievement_15000_meters = "ACHIEVEMENT_15000_METERS_ID";
  public const string achievement_300_meters = "ACHIEVEMENT_300_METERS_ID";
  public const string achievement_150000_meters = "ACHIEVEMENT_150000_METERS_ID";
  public const string leaderboard_highest_points = "LEADERBOARD_HIGHEST_POINTS_ID";
  public const string achievement_100000_meters = "ACHIEVEMENT_100000_METERS_ID";
  public const string achievement_5000_meters = "ACHIEVEMENT_5000_METERS_ID";
  public const string achievement_1000000_points = "ACHIEVEMENT_1000000_POINTS_ID";
  public const string achievement_10000_meters = "ACHIEVEMENT_10000_METERS_ID";
}

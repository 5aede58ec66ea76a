/// <summary>
/// These tuning values are mutable statics, so changes made at runtime last for the whole session.
/// </summary>
public static class GameSetting
{
  // In level field
  public const float LEVEL_LENGTH = 46.0f;
  public const float X_LIMIT = 90000.0f;
  public const string StartLevelName = "level_taipei_1_start";

	public static float HPBonusItemValue = 40.0f;
	public static float TimeBonusItemValue = 0.4f;
	public static float EXPBonusItemValue = 1.0f;          
	public static float HighSprintSpeedBonus = 2.0f;
	public static float HighSprintBaseStageDuration = 1f;
	public static float SprintSpeedBonus = 1.0f;
	public static float SprintBaseTimeDuration = 5.0f;
	public static float MagnetBaseTimeDuration = 5.0f;
	public static float EnlargeBaseTimeDuration = 5.0f;
	public static float TransformBaseTimeDuration = 5.0f;
	/// <summary>
	/// The intended range is 0.0 to 1.0.
	/// </summary>
	public static float RelayEnergyRate = 0.5f;                     // Should be Range 0.0f~1.0f
	public static float ObstacleDamage = 10.0f;                   	// Obstacle Damage should not use Percentage
	/// <summary>
	/// This is a fraction, so 0.0033 per second is about 0.33 percent.
	/// </summary>
	public static float HPCostPercentagePerSecond = 0.0033f;     	// HP Cost Parameter

	public static float EnemyGroup = 5.0f;
	public static float DistanceScore = 29.0f;
	public static uint BuyGiftCost = 100;							// Buy Gift Cost

  	/// <summary>
  	/// The background scrolls at 0.2 times the camera speed.
  	/// </summary>
  	public static float BackGroundMoveSpeedRate = 0.2f;				//Background move speed from camera move speed
}

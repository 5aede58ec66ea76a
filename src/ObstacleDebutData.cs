/// <summary>
/// Obstacle names per background. The row with ID 1 holds the obstacle ids; every other row gives,
/// in the same column, that obstacle's name for its background.
/// </summary>
public class ObstacleDebutData
{
    public byte ID;
    public string backgroundID;
    public string Obstacle01;
    public string Obstacle02;
    public string Obstacle03;
}

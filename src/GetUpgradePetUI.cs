/// <summary>
/// Shows a pet the egg gave again, which grew a level instead.
/// </summary>
public class GetUpgradePetUI : GetNetPetUI
{
    public UILabel LevelLabel;

    public override void SetSkateboard(Skateboard skateboard)
    {
        base.SetSkateboard(skateboard);
        LevelLabel.text = string.Format("Lv.{0}", skateboard.Level);
    }
}

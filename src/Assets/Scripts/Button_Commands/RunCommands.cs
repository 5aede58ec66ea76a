namespace Assets.Scripts.Button_Commands
{
    /// <summary>
    /// The main menu's Start button: asks the server to enter the level (it checks the AP first).
    /// </summary>
    public class StartRun : ICommand
    {
        public void Do()
        {
            UnitySingleton<ServerRequest>.Instance.EnterLevel();
        }
    }

    /// <summary>
    /// The run's skill button.
    /// </summary>
    public class UseCharacterSkill : ICommand
    {
        public void Do()
        {
            LevelControl level = UnitySingleton<GameManager>.Instance.MainLevelControl;
            if (level)
            {
                level.UsePlayerSkill();
            }
        }
    }

    /// <summary>
    /// Plays the tutorial again from its start.
    /// </summary>
    public class StartTutorial : ICommand
    {
        public void Do()
        {
            UnitySingleton<TutorialManager>.Instance.StartTutorial();
        }
    }

    /// <summary>
    /// Claims every mail of the mail box.
    /// </summary>
    public class ReceiverAllMail : ICommand
    {
        public void Do()
        {
            UnitySingleton<ServerRequest>.Instance.ReceiveAllMail();
        }
    }
}

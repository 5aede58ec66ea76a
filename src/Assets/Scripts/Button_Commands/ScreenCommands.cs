using UnityEngine;

namespace Assets.Scripts.Button_Commands
{
    public class OpenCloseUICmd : ICommand
    {
        private readonly bool open;
        private readonly UIType type;

        public OpenCloseUICmd(bool open, UIType type)
        {
            this.open = open;
            this.type = type;
        }

        public void Do()
        {
            if (open)
            {
                UnitySingleton<UIManager>.Instance.ShowUI(type);
            }
            else
            {
                UnitySingleton<UIManager>.Instance.HideUI(type);
            }
        }
    }

    /// <summary>
    /// The rank button: the main menu's first page, where the ranking is.
    /// </summary>
    public class OpenDefaultMainUI : ICommand
    {
        public void Do()
        {
            UnitySingleton<UIManager>.Instance.ShowUI(UIType.Main);
            UnitySingleton<UIManager>.Instance.MainUI.GetComponent<MainUI>().GotoPage1();
        }
    }

    public class OpenGameSettingsUI : ICommand
    {
        public void Do()
        {
            UnitySingleton<UIManager>.Instance.ShowUI(UIType.GameSettings);
        }
    }

    public class OpenMailBoxUI : ICommand
    {
        public void Do()
        {
            UnitySingleton<UIManager>.Instance.ShowUI(UIType.MailBox);
            UnitySingleton<UIManager>.Instance.ReflashUI(UIType.MailBox);
        }
    }

    /// <summary>
    /// A button whose screen is not made yet.
    /// </summary>
    public class Constructing : ICommand
    {
        private const ushort UnderConstructionStringId = 5400;

        public void Do()
        {
            SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(UnderConstructionStringId), DataTableManager.GetString(YesNoOption.Yes), null);
        }
    }

    /// <summary>
    /// A button that does nothing.
    /// </summary>
    public class EmptyClickCmd : ICommand
    {
        public void Do()
        {
        }
    }

    /// <summary>
    /// The notice page; there is no web view (GLOBALCONST.IS_WEBVIEW_ENABLE), so the page opens outside the game.
    /// </summary>
    public class OpenGameNoticeWebView : ICommand
    {
        public void Do()
        {
            Application.OpenURL(UnitySingleton<GameManager>.Instance.LinkUrls.Link_URL_1);
        }
    }

    /// <summary>
    /// The FAQ page, opened outside the game as the notice page is.
    /// </summary>
    public class OpenGameFAQWebView : ICommand
    {
        public void Do()
        {
            Application.OpenURL(UnitySingleton<GameManager>.Instance.LinkUrls.Link_URL_2);
        }
    }

    public class HideWebView : ICommand
    {
        public void Do()
        {
            UnitySingleton<UIManager>.Instance.HideUI(UIType.WebView);
        }
    }
}

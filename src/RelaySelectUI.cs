/*
 * Lists the player's characters other than the current one, for relay selection, in a wrap
 * content. The item views are clones of a template, up to five of them. The list is refreshed on
 * enable and whenever "relaycharacter" or "Characters" changes, and the panel hides itself when
 * the player owns one character or none.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RelaySelectUI : MonoBehaviour
{
    #region ProtectData


    [SerializeField]
    RelayCharacterBorder original;
    [SerializeField]
    UIWrapContent WrapContent;
    List<RelayCharacterBorder> characters = new List<RelayCharacterBorder>();
    List<Character> ownCharData;

 
    const int ItemMaxViewCount = 5;
    const int TitleStringId = 5054;

    [SerializeField]
    UILabel titleLabel;

    [SerializeField]
    UIScrollView scrollView;
    #endregion

    #region System
    /// <summary>
    /// The template itself counts as the first pooled view.
    /// </summary>
    void Awake()
    {
        if (original)
            characters.Add(original);

        // The wrap content calls OnInitializeItem each time a view wraps to a new position.
        if (WrapContent)
            WrapContent.onInitializeItem = OnInitializeItem;
    }

    void OnEnable()
    {
        titleLabel.text = DataTableManager.GetString(TitleStringId);
        ReflashContent();
        UnitySingleton<GameManager>
            .Instance
            .WatchingValue("relaycharacter", RelaySettingChange);

        UnitySingleton<GameManager>
            .Instance
            .WatchingValue("Characters", RelaySettingChange);

        scrollView.ResetPosition();
    }

    void OnDisable()
    {
        UnitySingleton<GameManager>.Instance.StopWatchingValue("relaycharacter", RelaySettingChange);
        UnitySingleton<GameManager>.Instance.StopWatchingValue("Characters", RelaySettingChange);
    }
    #endregion

    #region Public Function

    void ReflashContent()
    {
        ownCharData = (UnitySingleton<GameManager>
            .Instance
            .GetPlayerDataValue("Characters") as List<Character>);
        // Copies the list so that the Remove and Sort below do not change GameManager's own list.
        ownCharData = new List<Character>(ownCharData);

        // Hides only while the panel is shown, and returns before the current character is removed
        // or the list is sorted.
        if (ownCharData.Count <= 1 && gameObject.activeInHierarchy)
        {
            UnitySingleton<UIManager>.Instance.HideUI(UIType.RelaySelectUI);
            return;
        }

        // The current character is excluded, and the rest are ordered by ID.
        ownCharData.Remove(UnitySingleton<GameManager>.Instance.CurrentCharacter);
        ownCharData
            .Sort((Character x, Character y) =>
            {
                return x.ID.CompareTo(y.ID);
            });

        if (original)
        {
            // Adds clones only while the pool is no larger than the list and has fewer than five
            // views. For example, one view and three characters clone indices 1 and 2, giving
            // three views.
            if (characters.Count <= ownCharData.Count
                && characters.Count < ItemMaxViewCount)
            {
                for (int i = characters.Count; i < Mathf.Min(ownCharData.Count, ItemMaxViewCount); ++i)
                {
                    characters
                        .Add(Instantiate(original) as RelayCharacterBorder);
                    var itemTransform = characters[i].transform;
                    itemTransform.parent = original.transform.parent;
                    itemTransform.localScale = original.transform.localScale;
                    // Suffixes start at 2, so the alphabetical sort keeps the order in which the
                    // views were created.
                    itemTransform.name = original.name + "_" + (i + 1);
                }

                if (WrapContent)
                {
                    WrapContent.maxIndex = ownCharData.Count - 1;
                    WrapContent.minIndex = WrapContent.maxIndex == 0 ? -1 : 0;
                    WrapContent.SortAlphabetically();
                }
            }
            else//重新整理character內容
            {
                // When no clones are needed, each existing view redraws its own content instead.
                foreach (var character in characters)
                {
                    character.ReflashContent();
                }
            }
        }
    }
    #endregion

    void RelaySettingChange(object value)
    {
        // The wrap range is set again here because ReflashContent updates it only in its cloning
        // branch.
        ReflashContent();

        if (WrapContent)
        {
            WrapContent.maxIndex = ownCharData.Count - 1;
            WrapContent.minIndex = WrapContent.maxIndex == 0 ? -1 : 0;
            WrapContent.SortAlphabetically();
        }
    }

    /// <summary>
    /// wrapIndex selects the pooled view, and realIndex selects the character shown in it.
    /// </summary>
    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Rows past the character count are left alone; an index outside the list gets null data.
        if (wrapIndex < ownCharData.Count)
        {
            var setChar = realIndex >= 0 && realIndex < ownCharData.Count ? ownCharData[realIndex] : null;
            characters[wrapIndex].SetCharacterData(setChar);
        }
    }
}

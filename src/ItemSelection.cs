/*
 * A selectable shop or inventory cell that mirrors its amount, price or level, free state and
 * selection into optional NGUI widgets. Each setter skips any widget left unassigned. Presses from
 * the assigned event listener reach Pressed, which hands this cell to every callback registered
 * through ObserverSelection.
 */
using UnityEngine;
using System;

public class ItemSelection : MonoBehaviour
{
    private int _amount;
    private int _price;
    private bool _showFree;
    private int _level;
    private bool _selected;
    private Action<ItemSelection> CallBack;

    public UISprite ItemIcon;
    [SerializeField]
    private UISprite coinIcon;
    [SerializeField]
    private UILabel LevelPriceLabel;
    [SerializeField]
    private UILabel AmountLabel;
    [SerializeField]
    private UISprite SelectedIcon;
    [SerializeField]
    private UILabel FreeLabel;
    [SerializeField]
    private UIEventListener eventListener;

    public int flag;

    public int Amount
    {
        get { return _amount; }
        set
        {
            _amount = value;
            if(AmountLabel)
                AmountLabel.text = _amount.ToString();
        }
    }

    public int Price
    {
        get { return _price; }
        set
        {
            _price = value;
            // Level writes this same label, so whichever of Price or Level is set last decides
            // what it shows.
            if (LevelPriceLabel)
                LevelPriceLabel.text = _price.ToString();
        }
    }

    public bool ShowFree
    {
        get { return _showFree; }
        set
        {
            // Free and priced display are exclusive: FreeLabel shows exactly when the price label
            // and coin icon are hidden.
            _showFree = value;
            if (FreeLabel)
                FreeLabel.enabled = _showFree;
            if (LevelPriceLabel)
                LevelPriceLabel.enabled = !_showFree;
            if (coinIcon)
                coinIcon.enabled = !_showFree;
        }
    }

    public int Level
    {
        get { return _level; }
        set
        {
            _level = value;
            if (LevelPriceLabel)
                LevelPriceLabel.text = string.Format("Lv.{0}", _level);
        }
    }

    public bool Selected
    {
        get { return _selected; }
        set
        {
            _selected = value;
            if (SelectedIcon)
                SelectedIcon.enabled = value;
        }
    }

    void Awake()
    {
        if(eventListener != null)
            eventListener.onPress += Pressed;
    }


    private void Pressed(GameObject go, bool state)
    {
        // onPress reports both press (true) and release (false); only the press-down notifies
        // observers.
        if (state && CallBack != null)
            CallBack(this);
    }

    public void ObserverSelection(Action<ItemSelection> callBack)
    {
        // Removing first keeps a repeated registration from making the same callback fire twice
        // per press.
        CallBack -= callBack;
        CallBack += callBack;
    }

    public void StopObserverSelection(Action<ItemSelection> callBack)
    {
        CallBack -= callBack;
    }
}

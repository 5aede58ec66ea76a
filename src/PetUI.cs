/*
 * Keeps one list item per owned skateboard ID inside a UIWrapContent. Items are created from a
 * prefab the first time an ID is seen and reused after that. The list is rebuilt on enable and
 * whenever "SkateBoards" changes while the panel is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetUI : MonoBehaviour
{
    public GameObject SkateboardPrefab;
    private Dictionary<ushort, PetUIModel> _skateboardUiModels;
    private UIWrapContent _wrapContent;

    public PetUI()
    {
        _skateboardUiModels = new Dictionary<ushort, PetUIModel>();
    }

    private void RefreshSkateboardUIModels(List<Skateboard> skateboards)
    {
        foreach (var skateboard in skateboards)
        {
            PetUIModel skateboardUiModel;
            // find or create uimodel
            if (!_skateboardUiModels.TryGetValue(skateboard.ID, out skateboardUiModel))
            {
                // New items are parented under the wrap content and their scale is reset, because
                // reparenting would otherwise carry the prefab's scale.
                var goSkateboardUiModel = Instantiate(SkateboardPrefab) as GameObject;
                goSkateboardUiModel.SetActive(true);
                // The ID is zero-padded to three digits, so 7 becomes "skareboard007". This makes
                // the alphabetical sort follow ID order.
                goSkateboardUiModel.name = string.Format("skareboard{0,3:D3}", skateboard.ID);
                goSkateboardUiModel.transform.parent = _wrapContent.transform;
                goSkateboardUiModel.transform.localScale = Vector3.one;
                skateboardUiModel = goSkateboardUiModel.GetComponent<PetUIModel>();
                _skateboardUiModels.Add(skateboard.ID, skateboardUiModel);
            }

            // GetComponent returns null if the prefab lacks a PetUIModel. Such an item is stored
            // but never filled.
            if (skateboardUiModel != null)
            {
                skateboardUiModel.SetSkateboardData(skateboard);
            }
        }

        // With one skateboard, maxIndex is 0 and minIndex becomes -1. With three, the range is 0
        // to 2. With none, maxIndex is -1 and minIndex is 0.
        _wrapContent.maxIndex = skateboards.Count - 1;
        if (_wrapContent.maxIndex == 0)
        {
            _wrapContent.minIndex = -1;
        }
        else
        {
            _wrapContent.minIndex = 0;
        }
        
        // Re-sorts the children by name so that newly added items take their ID-ordered place.
        _wrapContent.SortAlphabetically();
    }

    private void SkateboardUpdate(object skateboardObj)
    {
        Refresh();
    }

    private void Awake()
    {
        _wrapContent = GetComponentInChildren<UIWrapContent>();
    }


    // Use this for initialization
    private void Start()
    {

    }
    // Update is called once per frame
    private void Update()
    {

    }

    private void OnEnable()
    {
        Refresh();
        UnitySingleton<GameManager>.Instance.WatchingValue("SkateBoards", SkateboardUpdate);
    }

    private void OnDisable()
    {
        UnitySingleton<GameManager>.Instance.StopWatchingValue("SkateBoards", SkateboardUpdate);
    }

    public void Refresh()
    {
        // The result is null when the value is missing or is not a List<Skateboard>, and the
        // refresh is then skipped.
        List<Skateboard> skateboards = UnitySingleton<GameManager>.Instance.GetPlayerDataValue("SkateBoards") as List<Skateboard>;
        if (skateboards != null)
        {
            RefreshSkateboardUIModels(skateboards);
        }
    }
}

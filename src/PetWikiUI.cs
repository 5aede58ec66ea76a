/*
 * On each enable, builds a grid with one wiki item per row of the skateboard table. The pool of
 * items grows to match the row count and never shrinks. Each item is removed and re-added to the
 * grid, given its row's data or null, named for sorting, and then the grid is repositioned
 * alphabetically.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetWikiUI : MonoBehaviour
{
    public GameObject WikiModelPrefab;
    private List<PetWikiModel> _petWikiModels;
    private UIGrid _grid;

    public PetWikiUI()
    {
        _petWikiModels = new List<PetWikiModel>();
    }

    private void Awake()
    {
        _grid = GetComponentInChildren<UIGrid>();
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
        var skateboards = DataTableManager.GetAllDataOfOneType(EnumDataTables.Skateboard);
        if (_petWikiModels.Count < skateboards.Count)
        {
            // Creates only the missing items. For example, 10 rows and 7 pooled items add 3.
            for (int count = skateboards.Count - _petWikiModels.Count, i = 0; i < count; i++)
            {
                var goPetWikiModel = Instantiate(WikiModelPrefab) as GameObject;
                var petWikiModel = goPetWikiModel.GetComponent<PetWikiModel>();
                _petWikiModels.Add(petWikiModel);
            }
        }

        int index = 0;
        foreach (var petWikiModel in _petWikiModels)
        {
            // Each item is removed before being added again, so it is not registered twice across
            // enables.
            _grid.RemoveChild(petWikiModel.transform);
            
            SkateboardData data = index < skateboards.Count ? skateboards[index] as SkateboardData : null;
            // Items with data are named by their padded ID, such as "wiki017". Surplus items use
            // their index plus 100, so index 12 becomes "wiki112" and sorts after IDs below 100.
            petWikiModel.name = index < skateboards.Count
                ? string.Format("wiki{0,3:D3}", data.ID)
                : string.Format("wiki{0,3:D3}", index + 100);
            petWikiModel.SetSkateBoardData(data);
            _grid.AddChild(petWikiModel.transform);
            // Position and scale are reset after adding, so each item starts from a clean
            // transform before the grid lays it out.
            petWikiModel.transform.localPosition = Vector3.zero;
            petWikiModel.transform.localScale = Vector3.one;
            ++index;

        }

        _grid.sorting = UIGrid.Sorting.Alphabetic;
        _grid.Reposition();
    }
}

/*
 * Shows only the rarity sort buttons for rarities that occur in the supporter_base master data.
 * Awake hides all five buttons, then reactivates one for each distinct rare value and repositions
 * the grid.
 */
using UnityEngine;
using System.Linq;

public class SupporterGridRare : MonoBehaviour {

    private void Awake() {
        this.InitializeButton();
        this.SetButton();
    }

    private void InitializeButton() {
        this.SetViewButton(SupporterBase.Rare.N, false);
        this.SetViewButton(SupporterBase.Rare.R, false);
        this.SetViewButton(SupporterBase.Rare.SR, false);
        this.SetViewButton(SupporterBase.Rare.SSR, false);
        this.SetViewButton(SupporterBase.Rare.SP, false);
    }

    private void SetButton() {
        UIGrid grid = this.GetComponent<UIGrid>();
        // GroupBy yields one group per distinct rare value, so rareList.Count counts rarities, not
        // supporters.
        var rareList = GameData.masterData.GetList("supporter_base").Select(x=>x["rare"].ToInt()).GroupBy(x => x).ToList();

        // With no supporters, every button stays hidden and the grid keeps its position.
        if (rareList.Count == 0) {
            return;
        }

        // When all five rarities are present the grid shifts to x -240; if only N, R and SR occur,
        // three buttons show at x -200.
        if (rareList.Count == 5) {
            grid.transform.localPosition = new Vector3(-240, 0, 0);
        } else {
            grid.transform.localPosition = new Vector3(-200, 0, 0);
        }

        foreach ( var rare in rareList ) {
            this.SetViewButton( (SupporterBase.Rare)rare.Key, true );
        }
        grid.Reposition();
    }

    /// <summary>
    /// Values outside the five cases match nothing and change no button.
    /// </summary>
    private void SetViewButton(SupporterBase.Rare rare, bool isView) {
        switch( rare ) {
            case SupporterBase.Rare.N:
                this.transform.FindChild("SortRareN").gameObject.SetActive(isView);
                break;
            case SupporterBase.Rare.R:
                this.transform.FindChild("SortRareR").gameObject.SetActive(isView);
                break;
            case SupporterBase.Rare.SR:
                this.transform.FindChild("SortRareSR").gameObject.SetActive(isView);
                break;
            case SupporterBase.Rare.SSR:
                this.transform.FindChild("SortRareSSR").gameObject.SetActive(isView);
                break;
            case SupporterBase.Rare.SP:
                this.transform.FindChild("SortRareSP").gameObject.SetActive(isView);
                break;
        }
    }
}

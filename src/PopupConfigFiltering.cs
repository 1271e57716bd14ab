using UnityEngine;

public class PopupConfigFiltering : sPopup
{
	private EquipmentItemFilter curSort;
	private IFilterCallback callback;

	[SerializeField] private UIFilterToggle typeFilter;

	[SerializeField] private UIFilterRange gradeFilter;

	[SerializeField] private UIFilterToggle rarityFilter;

	private UIFilter curFilter;

	/// <summary>
	/// Only the type toggle is loaded from the given filter; grade and rarity keep their current
	/// state.
	/// </summary>
	public void Load(EquipmentItemFilter sort, IFilterCallback callback)
	{
		this.curSort = sort;
		this.typeFilter.Load(sort.typeFilter);
		this.callback = callback;
	}

	public override void Init()
	{
		base.Init();
		this.curFilter = this.typeFilter;
		this.curFilter.SetSelected(true);
		// Init resets all controls to defaults, so it must run before Load for the loaded type
		// filter to stick.
		this.ResetFilter();
	}

	/// <summary>
	/// Writes the controls back into the shared filter object, then asks the caller to reload.
	/// </summary>
	public void ApplyFilter()
	{
		this.curSort.typeFilter = this.typeFilter.GetValue;
		this.curSort.rarityFilter = this.rarityFilter.GetValue;
		this.curSort.minGradeFilter = this.gradeFilter.Min;
		this.curSort.maxGradeFilter = this.gradeFilter.Max;
		this.callback.Reload();
		this.Close();
	}

	public void ResetFilter()
	{
		this.typeFilter.SetDefault();
		this.gradeFilter.SetDefault();
		this.rarityFilter.SetDefault();
	}

	/// <summary>
	/// Keeps exactly one filter tab selected; reselecting the current tab does nothing.
	/// </summary>
	public void SwitchTypeFilter()
	{
		if(this.curFilter != this.typeFilter)
		{
			this.curFilter.SetSelected(false);
			this.curFilter = this.typeFilter;
			this.curFilter.SetSelected(true);
		}
	}

	public void SwitchGradeFilter()
	{
		if(this.curFilter != this.gradeFilter)
		{
			this.curFilter.SetSelected(false);
			this.curFilter = this.gradeFilter;
			this.curFilter.SetSelected(true);
		}
	}

	public void SwitchRarityFilter()
	{
		if(this.curFilter != this.rarityFilter)
		{
			this.curFilter.SetSelected(false);
			this.curFilter = this.rarityFilter;
			this.curFilter.SetSelected(true);
		}
	}
}

/*
 * Edits an EquipmentItemFilter through three filter widgets, with curFilter marking the one
 * selected at a time. Load binds the filter and a callback; ApplyFilter writes the widget values
 * back into that filter object, asks the callback to reload, and closes.
 */
using UnityEngine;

public class PopupConfigFiltering : sPopup
{
	private EquipmentItemFilter equipmentFilter;
	private IFilterCallback callback;

	[SerializeField] private UIFilterToggle typeFilter;

	[SerializeField] private UIFilterRange gradeFilter;

	[SerializeField] private UIFilterToggle rarityFilter;

	private UIFilter curFilter;

	/// <summary>
	/// Only the type widget is loaded from the given filter; grade and rarity widgets keep whatever
	/// state they had.
	/// </summary>
	public void Load(EquipmentItemFilter filter, IFilterCallback callback)
	{
		this.equipmentFilter = filter;
		this.typeFilter.Load(filter.typeFilter);
		this.callback = callback;
	}

	public override void Init()
	{
		base.Init();
		// Init selects the type widget and resets all three to defaults; the Switch methods rely
		// on curFilter being set here.
		this.curFilter = this.typeFilter;
		this.curFilter.SetSelected(true);
		this.ResetFilter();
	}

	public void ApplyFilter()
	{
		// Writes into the same object passed to Load, so the caller sees the new values by the
		// time Reload runs.
		this.equipmentFilter.typeFilter = this.typeFilter.GetValue;
		this.equipmentFilter.rarityFilter = this.rarityFilter.GetValue;
		this.equipmentFilter.minGradeFilter = this.gradeFilter.Min;
		this.equipmentFilter.maxGradeFilter = this.gradeFilter.Max;
		this.callback.Reload();
		this.Close();
	}

	public void ResetFilter()
	{
		this.typeFilter.SetDefault();
		this.gradeFilter.SetDefault();
		this.rarityFilter.SetDefault();
	}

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

/*
 * Panel holding tabs of which one is open at a time. Opening the panel closes all active tabs and
 * opens defaultIndex. OpenTab closes the current tab, opens the new one and swaps the on and off
 * highlight sprites, or refreshes the tab when it is already current. tabSelects may be empty;
 * otherwise it must line up with tabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class sPanelTab : sPanel
{
    [SerializeField]
    protected sTab[] tabs;
    [SerializeField]
    private Image[] tabSelects;
    [SerializeField]
    private Sprite tabSelectOn;
    [SerializeField]
    private Sprite tabSelectOff;

    [SerializeField]
    protected int defaultIndex;
    protected int currentIndex;

    public override void Init()
    {
        base.Init();
        foreach (sTab e in tabs)
        {
            e.Init();
        }
    }
    public override void Open()
    {
        base.Open();
        DefaultActionOnOpen();
    }
    public virtual void DefaultActionOnOpen()
    {
        RefreshTab();
    }
    public virtual void RefreshTab()
    {
        foreach (sTab tab in tabs)
        {
            if (tab.isActive)
            {
                tab.Close();
            }
        }

        // Every opening of the panel resets to defaultIndex, dropping whichever tab was chosen
        // before, highlight included.
        if (tabSelects.Length > 0)
        {
            tabSelects[currentIndex].sprite = tabSelectOff;
            tabSelects[defaultIndex].sprite = tabSelectOn;
        }
        currentIndex = defaultIndex;
        tabs[currentIndex].Open();
    }
    public void OpenTab(int tabIndex)
    {
        if (currentIndex != tabIndex)
        {
            // tabIndex must be a valid index into tabs, and into tabSelects when that is not
            // empty.
            this.tabs[currentIndex].Close();
            if (tabSelects.Length > 0)
            {
                tabSelects[currentIndex].sprite = tabSelectOff;
            }
            currentIndex = tabIndex;
            this.tabs[currentIndex].Open();
            if (tabSelects.Length > 0)
            {
                tabSelects[currentIndex].sprite = tabSelectOn;
            }
        }
        else
        {
            tabs[tabIndex].RefreshTab();
        }
    }

    public T GetTab<T>(int tabIndex) where T : sTab
    {
        // Returns null when the tab at tabIndex is not a T.
        return tabs[tabIndex] as T;
    }
}

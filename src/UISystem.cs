/*
 * Registry for panels, popups and helpers, reached through static wrappers around the singleton
 * instance. One panel is current at a time; OpenPanel fades it out and the chosen one in while UI
 * input is off. Shown popups are kept as a stack of indexes into the popup list.
 * ClosePopup(sPopup) drops a popup and everything above it, and when its close reports back the
 * popup now on top is shown again. Update counts session time and sends Escape to the top popup or
 * else the current panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISystem : SU_SingletonSystem<UISystem>
{
    private string defaultKeyFadeIn = "fadeIn";
    private string defaultKeyFadeOut = "fadeOut";
    private float defaultTime = 1.0f;
    private List<sPanel> panels;
    private List<sPopup> popups;
    /// <summary>
    /// Index into panels of the panel OpenDefaultPanel returns to; kept in step when earlier panels
    /// are unregistered.
    /// </summary>
    private int defaultIndexPanel;
    private sPanel currentPanel;
    /// <summary>
    /// Indexes into popups in the order they were shown; the last entry is the popup on top.
    /// </summary>
    private List<int> popupContinueList;
    private sPopup currentPopup;
    private EventSystem evt;
    private float sessionTime = 0f;
    private List<UIHelper> helpers;
    /// <summary>
    /// Popup closed by ClosePopup(sPopup) whose close callback should bring back the popup below
    /// it; callbacks from other popups are ignored.
    /// </summary>
    private sPopup lookingForCallback;

    /// <summary>
    /// The lists are created here, so no panel, popup or helper may register before StartSystem
    /// runs.
    /// </summary>
    public override void StartSystem()
    {
        base.StartSystem();
        this.panels = new List<sPanel>();
        this.popups = new List<sPopup>();
        this.helpers = new List<UIHelper>();
        this.popupContinueList = new List<int>();
    }

    private void _EnableUIInteractive(bool enable)
    {
        if (evt == null)
            evt = EventSystem.current;
        evt.enabled = enable;
    }
    public static void EnableUIInteractive(bool enable)
    {
        Instance._EnableUIInteractive(enable);
    }
    private void _RegisterPanel(sPanel panel)
    {
        if (!this.panels.Contains(panel))
        {
            this.panels.Add(panel);
        }
        else
        {
            Debug.Log("Can't register panel " + panel.name);
        }
    }
    public static void RegisterPanel(sPanel panel)
    {
        Instance._RegisterPanel(panel);
    }
    private void _RegisterDefaultPanel(sPanel panel)
    {
        if (!this.panels.Contains(panel))
        {
            this.panels.Add(panel);
            // A new default panel is appended, so its index is the last one; an already registered
            // panel keeps its place.
            defaultIndexPanel = this.panels.Count - 1;
        }
        else
        {
            defaultIndexPanel = this.panels.IndexOf(panel);
        }
        this.currentPanel = panel;
    }
    public static void RegisterDefaultPanel(sPanel panel)
    {
        Instance._RegisterDefaultPanel(panel);
    }
    private void _UnregisterPanel(sPanel panel)
    {
        if (this.panels.Contains(panel))
        {
            int indexRemove = this.panels.IndexOf(panel);
            this.panels.RemoveAt(indexRemove);
            // Removing the default resets it to index 0, and removing an earlier panel shifts it
            // down by one: with default 3, removing index 1 gives 2.
            if (indexRemove == defaultIndexPanel)
                defaultIndexPanel = 0;
            else if (indexRemove < defaultIndexPanel)
            {
                defaultIndexPanel--;
            }
        }
    }
    public static void UnregisterPanel(sPanel panel)
    {
        Instance._UnregisterPanel(panel);
    }
    private T _GetPanel<T>() where T : sPanel
    {
        for (int i = 0; i < this.panels.Count; i++)
        {
            if (typeof(T).Equals(this.panels[i].GetType()))
            {
                return this.panels[i] as T;
            }
        }
        Debug.Log("A panel type" + typeof(T).Name + " didnt got registered");
        return null;
    }
    public static T GetPanel<T>() where T : sPanel
    {
        return Instance._GetPanel<T>();
    }
    private T _OpenPanel<T>() where T : sPanel
    {
        for (int i = 0; i < this.panels.Count; i++)
        {
            if (typeof(T).Equals(this.panels[i].GetType()))
            {
                if (currentPanel != this.panels[i])
                {
                    StartCoroutine(OpenPanelHelper(currentPanel, this.panels[i]));
                }

                // currentPanel changes at once, before the coroutine finishes the fade, so calls
                // during the transition already see the new panel.
                currentPanel = this.panels[i];
                return this.panels[i] as T;
            }
        }
        return null;
    }
    private IEnumerator OpenPanelHelper(sPanel close, sPanel open)
    {
        // Input stays off for the whole transition, two periods of defaultTime, about two seconds
        // with the default of 1.
        EnableUIInteractive(false);
        // The old panel is read here, so currentPanel must already be set, normally by
        // RegisterDefaultPanel. Both panels need an Animator with states named by
        // defaultKeyFadeOut and defaultKeyFadeIn.
        Animator anim = close.GetComponent<Animator>();
        anim.Play(defaultKeyFadeOut);
        close.OnPreClose();
        yield return Utils.Yielder.GetTimeYielder(defaultTime);

        close.Close();
        open.Open();
            
        anim = open.GetComponent<Animator>();
        anim.Play(defaultKeyFadeIn);
        yield return Utils.Yielder.GetTimeYielder(defaultTime);

        open.OnPostOpen();
        EnableUIInteractive(true);
    }
    public static T OpenPanel<T>() where T : sPanel
    {
        return Instance._OpenPanel<T>();
    }
    private void _OpenDefaultPanel()
    {
        int index = panels.IndexOf(currentPanel);
        if (index != defaultIndexPanel)
        {
            currentPanel.Close();
            currentPanel = panels[defaultIndexPanel];
            currentPanel.Open();
        }
    }
    public static void OpenDefaultPanel()
    {
        Instance._OpenDefaultPanel();
    }
    private void _OnUserPressPhysicButton()
    {
        // The top popup takes the back press before the current panel.
        if (currentPopup != null)
        {
            currentPopup.OnPhysicBackButtonDown();
        }
        else if (currentPanel != null)
        {
            currentPanel.OnPhysicBackButtonDown();
        }
        else
        {
            Debug.Log("no panel now? ");
            return;
        }
    }
    public static void OnUserPressPhysicButton()
    {
        Instance._OnUserPressPhysicButton();
    }
    private void _RegisterPopup(sPopup popup)
    {
        if (!this.popups.Contains(popup))
        {
            this.popups.Add(popup);
        }
    }

    public static void RegisterPopup(sPopup popup)
    {
        Instance._RegisterPopup(popup);
    }
    private void _UnregisterPopup(sPopup popup)
    {
        if (this.popups.Contains(popup))
        {
            this.popups.Remove(popup);
        }
    }
    public static void UnregisterPopup(sPopup popup)
    {
        Instance._UnregisterPopup(popup);
    }
    private T _ShowPopup<T>() where T : sPopup
    {
        for (int i = 0; i < this.popups.Count; i++)
        {
            if (typeof(T).Equals(this.popups[i].GetType()))
            {
                // The index is pushed even if it is already on the stack, so the same popup can
                // appear there more than once.
                currentPopup = this.popups[i];
                currentPopup.Show();
                popupContinueList.Add(i);
                return this.popups[i] as T;
            }
        }
        return null;
    }
    private void _TemporaryHidePanel(bool hide)
    {
        if (currentPanel != null)
            currentPanel.gameObject.SetActive(!hide);
    }
    public static void TemporaryHidePanel(bool hide)
    {
        Instance._TemporaryHidePanel(hide);
    }
    public static T ShowPopup<T>() where T : sPopup
    {
        return Instance._ShowPopup<T>();
    }
    private T _GetPopup<T>() where T : sPopup
    {
        for (int i = 0; i < this.popups.Count; i++)
        {
            if (typeof(T).Equals(this.popups[i].GetType()))
            {
                return this.popups[i] as T;
            }
        }
        return null;
    }
    public static T GetPopup<T>() where T : sPopup
    {
        return Instance._GetPopup<T>();
    }
    private void _ClosePopup<T>() where T : sPopup
    {
        for (int i = 0; i < this.popups.Count; i++)
        {
            if (typeof(T).Equals(this.popups[i].GetType()) && this.popups[i].isOpened)
            {
                // Its place in the stack goes too, so closing a later popup does not show it again.
                int index = i;
                popupContinueList.RemoveAll(x => x == index);
                if (currentPopup == this.popups[i])
                    currentPopup = popupContinueList.Count > 0 ? this.popups[popupContinueList[popupContinueList.Count - 1]] : null;
                this.popups[i].ForceClose();
            }
        }
    }
    public static void ClosePopup<T>() where T : sPopup
    {
        Instance._ClosePopup<T>();
    }
    private void _ClosePopup(sPopup popup)
    {
        int indexShow = this.popups.IndexOf(popup);

        if (indexShow < 0)
        {
            Debug.Log("This popup has not registered");
        }
        else
        {
            // Set before ForceClose, so the callback is matched even if ForceClose reports back at
            // once.
            lookingForCallback = popup;
            popup.ForceClose();
            int indexStackPop = popupContinueList.IndexOf(indexShow);
            // Removes the closed popup's entry and every entry above it. i stays fixed because
            // each RemoveAt shifts the rest down, and a popup not on the stack gives -1, which
            // removes nothing. With stack [2,5,1] and popup 5, only [2] remains.
            for (int i = indexStackPop; i >= 0 && i < popupContinueList.Count; )
            {
                popupContinueList.RemoveAt(i);
            }
            if (popupContinueList.Count > 0)
            {
                currentPopup = this.popups[popupContinueList[popupContinueList.Count - 1]];
            }
            else
            {
                currentPopup = null;
            }
        }
    }
    public static void ClearPopupStack()
    {
        Instance.currentPopup = null;
        Instance.popupContinueList.Clear();
    }
    public static void PopupCloseCallback(sPopup popup)
    {
        Instance._PopupCloseCallback(popup);
    }
    private void _PopupCloseCallback(sPopup popup)
    {
        // Reference equality ignores any Equals override on the popup.
        if (ReferenceEquals(popup,lookingForCallback))
        {
            lookingForCallback = null;

            // Show is called again on the popup now on top; for an sAnimatePopup this replays its
            // show animation.
            if (currentPopup != null)
                currentPopup.Show();
        }
    }
    public static void ClosePopup(sPopup popup)
    {
        Instance._ClosePopup(popup);
    }

    private void Update()
    {
        // Time.deltaTime follows Time.timeScale, so session time stops while the game runs at
        // scale 0.
        this.sessionTime += Time.deltaTime;
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnUserPressPhysicButton();
        }
    }
    public int GetSessionTime()
    {
        return (int)(this.sessionTime);
    }

    private void _RegisterHelper(UIHelper helper)
    {
        if (!this.helpers.Contains(helper))
        {
            this.helpers.Add(helper);
        }
    }
    public static void RegisterHelper(UIHelper helper)
    {
        Instance._RegisterHelper(helper);
    }

    private T _GetHelper<T>() where T : UIHelper
    {
        for (int i = 0; i < this.helpers.Count; i++)
        {
            // Unlike panels and popups, helpers match by is, so a subclass of T is found too.
            if (this.helpers[i] is T)
            {
                return this.helpers[i] as T;
            }
        }
        return null;
    }
    public static T GetHelper<T>() where T : UIHelper
    {
        return Instance._GetHelper<T>();
    }

}

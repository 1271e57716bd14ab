/*
 * Filter made of an all toggle plus individual toggles, stored as one int. Picking any single
 * toggle turns the all toggle off, and ToggleAll copies the all toggle's state to every individual
 * toggle. GetValue and Load convert between the toggles and that int.
 */
using UnityEngine;

public class UIFilterToggle : UIFilter
{
    [SerializeField]
    private EToggle[] toggles;
    [SerializeField]
    private EToggle allToggle;

    public void ToggleAny()
    {
        allToggle.Toggle(false);
    }

    public void ToggleAll()
    {
        for (int i = 0; i < toggles.Length; ++i)
        {
            toggles[i].Toggle(allToggle.IsEnabled);
        } // end for
    }

    public override void SetDefault()
    {
        allToggle.IsEnabled = true;
        ToggleAll();
    }

    /*
     * save
     * if all return the all-toggle value
     * else return toggle bits
     */
    public int GetValue
    {
        get
        {
            // While all is on, the all toggle's own Value is returned and the individual toggles
            // are ignored.
            if (allToggle.IsEnabled)
            { // all
                return allToggle.Value;
            }
            else
            {
                int retVal = 0;
                foreach (EToggle eToggle in toggles)
                {
                    if (eToggle.IsEnabled)
                    {
                        // Each enabled toggle sets bit (Value mod 32); e.g. toggles with Value 0
                        // and 3 enabled give 1 | 8 = 9.
                        retVal |= (1 << (eToggle.Value % 32));
                    }
                } // end foreach
                return retVal;
            }
        } // end get
    }
    public void Load(int toggleVal)
    {
        // -1 selects the all state. Any other value turns all off and enables exactly the toggles
        // whose Value bit is set; e.g. 9 enables Value 0 and 3.
        if (toggleVal == -1)
        {
            allToggle.IsEnabled = true;
            ToggleAll();
        }
        else
        {
            allToggle.IsEnabled = false;
            foreach (EToggle eToggle in toggles)
            {
                if ((toggleVal & (1 << eToggle.Value)) > 0)
                {
                    eToggle.IsEnabled = true;
                }
                else
                {
                    eToggle.IsEnabled = false;
                }
            } // end foreach
        } // end else
    } // end load

}

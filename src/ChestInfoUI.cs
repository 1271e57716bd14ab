/*
 * Base chest view; subclasses override the empty Load to reset their display.
 */
using UnityEngine;

public class ChestInfoUI : MonoBehaviour
{
    public virtual void Load()
    {

    }
}

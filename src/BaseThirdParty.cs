/*
 * Base component for integrations that ThirdPartySystem initializes at startup by calling Init.
 */
using UnityEngine;

public abstract class BaseThirdParty : MonoBehaviour
{
    public abstract void Init();
}

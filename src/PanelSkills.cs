/*
 * Skills panel with nothing beyond what sPanel provides.
 */
using UnityEngine;

public class PanelSkills : sPanel
{

}

/*
 * Empty layout asset type for the profile screen, with nothing beyond its base.
 */
using UnityEngine;

public class GUISProfiles : GUISBase
{
}

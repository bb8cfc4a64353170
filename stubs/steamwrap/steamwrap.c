/* Stand-in for the native Steam wrapper library (steamwrap) that src/ManagedSteam/SteamOverlay.cs
 * calls. The Steam client is not running, so the overlay is never enabled: each Activate call
 * prints one line to stderr naming what the overlay would have opened. See README. */
#include <stdint.h>
#include <stdio.h>

void SteamWrap_Overlay_ActivateGameOverlay(const char *dialog)
{
    fprintf(stderr, "steamwrap: overlay not enabled; would have opened the dialog '%s'\n", dialog);
}

void SteamWrap_Overlay_ActivateGameOverlayToWebPage(const char *url)
{
    fprintf(stderr, "steamwrap: overlay not enabled; would have opened the web page %s\n", url);
}

void SteamWrap_Overlay_ActivateGameOverlayToStore(int32_t appId)
{
    fprintf(stderr, "steamwrap: overlay not enabled; would have opened the store page of app %d\n", appId);
}

int32_t SteamWrap_Overlay_IsOverlayEnabled(void)
{
    return 0;
}

uint64_t SteamWrap_Overlay_GetSteamID(void)
{
    return 0;
}

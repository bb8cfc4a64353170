/*
 * Owns one instance of each shared dialog, built once from data assets loaded out of Resources and
 * advanced together each frame.
 */
using System;
using UnityEngine;

public class GUIDialogs
{
    private static CreateProfileDialog createDialog;
    private static ManageProfiles manageDialog;
    private static ConfirmDialog confirmDialog;
    private static MessageDialog messageDialog;
    
    public static CreateProfileDialog CreateDialog
    {
        get { return createDialog; }
    }

    public static ManageProfiles ManageDialog
    {
        get { return manageDialog; }
    }

    public static ConfirmDialog ConfirmDialog
    {
        get { return confirmDialog; }
    }

    public static MessageDialog MessageDialog
    {
        get { return messageDialog; }
    }
    
    public static void Initialize()
    {
        // A non-null create dialog marks setup as done, so repeat calls return at once.
        if(createDialog != null)
            return;

        // Profiles are initialized before any dialog is constructed.
        Profiles.Initialize();

        // A missing or mistyped asset makes the as-cast yield null; for the two language-switcher
        // assets, the Convert call below then throws.
        var guiDataCreateProfile = Resources.Load("Data/CreateProfile", typeof(GUIData_CreateProfile_LanguageSwitcher)) as GUIData_CreateProfile_LanguageSwitcher;
        var guiDataProfileManager = Resources.Load("Data/ManageProfiles", typeof(GUIData_ManageProfiles_LanguageSwitcher)) as GUIData_ManageProfiles_LanguageSwitcher;
        var guiDataConfrimDialog = Resources.Load("Data/ConfirmDialogData", typeof(GUIData_ConfirmDialog)) as GUIData_ConfirmDialog;
        var guiDataMessageDialog = Resources.Load("Data/MessageDialogData", typeof(GUIData_MessageDialog)) as GUIData_MessageDialog;

        // The profile dialogs take converted data, while the confirm and message dialogs receive
        // their assets directly.
        createDialog = new CreateProfileDialog(guiDataCreateProfile.Convert());
        manageDialog = new ManageProfiles(guiDataProfileManager.Convert());
        confirmDialog = new ConfirmDialog(guiDataConfrimDialog);
        messageDialog = new MessageDialog(guiDataMessageDialog);
    }
    
    public static void Update()
    {
        // Requires Initialize first, because every dialog field is null until then.
        createDialog.Update();
        manageDialog.Update();
        confirmDialog.Update();
        messageDialog.Update();
    }
}

/*
 * Shows a notice window holding a message label and an OK button, and registers it with
 * EvtWidgetManager. Show builds new widgets from Settings each time, picking the demo or
 * full-version message by Demo.IsDemo, so Settings must be assigned first. UpdateGUIData needs the
 * widgets that Show creates. Pressing OK calls Hide.
 */
using UnityEngine;

class VRDisabledNotice
{
    private EvtWindow Window;
    private EvtLabel Message;
    private EvtButton OKButton;

    public GUISVRNotice Settings;

    /// <summary>
    /// Show sets this and Hide clears it; VRScreen checks it before calling UpdateGUIData.
    /// </summary>
    public bool IsShowing = false;
    
    public void Show()
    {
        CreateGUIObjects();
        EvtWidgetManager.AddWidget(Window);

        IsShowing = true;
    }

    public void Hide()
    {
        EvtWidgetManager.RemoveWidget(Window);

        IsShowing = false;
    }

    private void CreateGUIObjects()
    {
        Window = NewMainMenu.Window(Settings.Window);
        OKButton = NewMainMenu.Button(Settings.OKButton);

        if (Demo.IsDemo)
        {
            Message = NewMainMenu.Label(Settings.DemoVersionMessage);
        }
        else
        {
            Message = NewMainMenu.Label(Settings.FullVersionMessage);
        }

        OKButton.Pressed     += OKButtonPressed;
        Window.AddWidget(Message);
        Window.AddWidget(OKButton);
    }

    public void UpdateGUIData()
    {
        Window.SetFocus();
        VRScreen.UpdateWindow(Window, Settings.Window);
        VRScreen.UpdateButton(OKButton, Settings.OKButton);

        if (Demo.IsDemo)
        {
            VRScreen.UpdateLabel(Message, Settings.DemoVersionMessage);
        }
        else
        {
            VRScreen.UpdateLabel(Message, Settings.FullVersionMessage);
        }
    }

    private void OKButtonPressed(IEvtWidget sender)
    {
        Hide();
    }
}

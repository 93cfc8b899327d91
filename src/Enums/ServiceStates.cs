/*
 * Three service connection states, numbered 0 to 2 in the order they are declared.
 */
namespace ZENMETRA.Services.Settings.ControlPanel.Enums
{
    public enum ServiceStates
    {
        Disconnected,
        Control,
        Connected
    }
}

/*
 * Contract for a Windows Forms panel that edits a Profile's settings.
 */
namespace Branetor.Midi
{
    using System.Windows.Forms;

    public interface IConfigPanel
    {
        void SetProfile(Profile profile);
        Profile GetProfile();
        UserControl GetUserControl();
    }
}

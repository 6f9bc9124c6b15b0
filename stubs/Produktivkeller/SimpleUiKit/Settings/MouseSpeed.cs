// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the mouse look speed setting.
namespace Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Mouse_Speed
{
    public class MouseSpeed : SpeedSetting
    {
        public override string GetId()
        {
            return "mouse-speed";
        }
    }
}

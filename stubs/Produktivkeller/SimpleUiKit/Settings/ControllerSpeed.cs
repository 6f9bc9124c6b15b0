// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the controller look speed setting.
namespace Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Controller_Speed
{
    public class ControllerSpeed : SpeedSetting
    {
        public override string GetId()
        {
            return "controller-speed";
        }
    }
}

// Stand-in for MoreMountains.NiceVibrations: there is no vibration motor here, so a haptic is printed.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        Success,
        Failure,
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            System.Console.WriteLine("haptic: " + type);
        }
    }
}

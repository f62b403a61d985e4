/*
 * Shared save settings: the save device, its container name and three slot file names.
 */
using EasyStorage;

namespace test
{
    public static class Global
    {
        public static SaveDevice SaveDevice;
        public static string containerName = "Saves";
        public static string[] slotList = new string[] { "Slot1.sav", "Slot2.sav", "Slot3.sav" };
    }
}

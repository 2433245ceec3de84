/*
 * Writes formatted lines to the debug output, either under a global condition or under a LogGroup,
 * which pairs an on/off switch with a name.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework.Input;
using GP;

namespace GP
{
    static class Logging
    {
        public static LogGroup FlurryGroup;

        public static bool All_WriteLine_Logging = false;

        public static void WriteLine(string format, params object[] arg)
        {
            // Output appears when the local-modifications flag or All_WriteLine_Logging is set; in
            // builds without DEBUG the whole call, formatting included, is dropped.
            Debug.WriteLineIf(TortoiseSVN.LocalModifications | All_WriteLine_Logging, string.Format(format, arg));
        }

        // Lets you set on or off whole logging areas.
        public static void WriteLineGrouped(string format, LogGroup logGroup, params object[] arg)
        {
            // Only the group's switch decides; its name is not written.
            Debug.WriteLineIf(logGroup.LogGroupSwitch, string.Format(format, arg));
        }


        public static void ForDebugPressD()
        {
            if(Keyboard.GetState().IsKeyDown(Keys.D))
            {
                int i = 0;
                i++;
            }
        }

    }


    public struct LogGroup
    {
        public bool LogGroupSwitch;
        public string LogGroupName;

        public LogGroup(bool LogGroupGroup, string LogGroupName)
        {
            this.LogGroupSwitch = LogGroupGroup;
            this.LogGroupName = LogGroupName;
        }

    }
}

// Stands in for the PerformanceUtility.GameDebugTools debug console's command interface; the real library is not
// available here. Written from the game's calls (ScreenManager, Camera, Monitoring, TestManager, GameplayScreen).
using System.Collections.Generic;

namespace PerformanceUtility.GameDebugTools
{
    /// <summary>
    /// Called when a registered command runs. command is the command's name, arguments the words after it
    /// (a fresh, changeable list: handlers may Clear and Add to it).
    /// </summary>
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);

    public interface IDebugCommandHost
    {
        /// <summary>Makes a command known; a command of the same name is replaced.</summary>
        void RegisterCommand(string command, string description, DebugCommandExecute callback);

        /// <summary>Forgets a command (nothing happens if it is not known).</summary>
        void UnregisterCommand(string command);

        /// <summary>Runs a line "command argument argument ..." as if it had been typed.</summary>
        void ExecuteCommand(string command);

        /// <summary>Writes a line to the console's log.</summary>
        void Echo(string text);
    }
}

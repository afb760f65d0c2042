using PCDLRN;

namespace SimplePlanXmlFile
{
    /// <summary>
    /// Helpers for reading PC-DMIS commands.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets the guid of a command.
        /// </summary>
        public static string GetCommandGuid(Command i_Command)
        {
            return i_Command.CommandGUIDString;
        }

        /// <summary>
        /// Gets a new command object on the same command, so that moving it with Next() leaves the given one in place.
        /// </summary>
        public static Command CloneCommand(Command i_Command)
        {
            int hiPart = 0, loPart = 0;
            i_Command.GetUniqueID(ref hiPart, ref loPart);
            foreach (Command command in i_Command.Parent)
            {
                int commandHiPart = 0, commandLoPart = 0;
                command.GetUniqueID(ref commandHiPart, ref commandLoPart);
                if (commandHiPart == hiPart && commandLoPart == loPart)
                {
                    return command;
                }
            }
            return null;
        }
    }
}

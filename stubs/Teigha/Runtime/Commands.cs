// Stand-in for the CAD host's API (Teigha.Runtime): command registration and the plug-in's entry
// interface. The host runner finds commands through these attributes.
using System;

namespace Teigha.Runtime
{
    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        UsePickSet = 2,
        Session = 0x200000
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) : this(null, globalName, null, CommandFlags.Modal) { }

        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(groupName, globalName, null, flags) { }

        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
        {
            GroupName = groupName;
            GlobalName = globalName;
            LocalizedNameId = localizedNameId;
            Flags = flags;
        }

        /// <param name="contextMenuExtensionType">The type of the command's context menu, if any.</param>
        /// <param name="helpUrl">Where the command's help page is.</param>
        /// <param name="helpTopic">The topic (a short description) within the help.</param>
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags,
            Type contextMenuExtensionType, string helpUrl, string helpTopic)
            : this(groupName, globalName, localizedNameId, flags)
        {
            ContextMenuExtensionType = contextMenuExtensionType;
            HelpURL = helpUrl;
            HelpTopic = helpTopic;
        }

        public string GroupName { get; }
        public string GlobalName { get; }
        public string LocalizedNameId { get; }
        public CommandFlags Flags { get; }
        public Type ContextMenuExtensionType { get; }
        public string HelpURL { get; set; }
        public string HelpTopic { get; set; }
    }

    /// <summary>What the host calls when it loads and unloads the plug-in.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
    }
}

using System;
using System.Configuration;

namespace CALVILIO.POS.Common
{
    /// <summary>
    /// The edition the running program belongs to: Standard (SQL Server and the POS service) or Mini
    /// (local Firebird database). Callers pass the Standard edition's delegate first and Mini's second.
    /// </summary>
    public sealed class BuildType
    {
        public const string SETTING_NAME = "BuildType";

        public static readonly BuildType Standard = new BuildType("Standard");
        public static readonly BuildType Mini = new BuildType("Mini");

        private static BuildType current;

        private BuildType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Read once from the program's appSettings key "BuildType" ("Mini" or "Standard"); any other
        /// value or no setting means Standard.
        /// </summary>
        public static BuildType Current
        {
            get { return current ?? (current = FromName(ConfigurationManager.AppSettings[SETTING_NAME])); }
        }

        public static BuildType FromName(string name)
        {
            return string.Equals(name, Mini.Name, StringComparison.OrdinalIgnoreCase) ? Mini : Standard;
        }

        public void DoTheRightThing(Action standard, Action mini)
        {
            if (this == Mini)
                mini();
            else
                standard();
        }

        public T Choose<T>(Func<T> standard, Func<T> mini)
        {
            return this == Mini ? mini() : standard();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
